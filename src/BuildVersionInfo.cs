using UnityEngine;
using UnityEngine.UI;
#if UNITY_EDITOR
using UnityEditor;
using UnityEditor.Build;
using UnityEditor.Build.Reporting;
#endif

public static class BuildVersionInfo {
    public const string buildVersionPath = "Assets/Resources/BuildVersion.txt";
    public const string fileName = "BuildVersion";

    private static string _buildVersion;
    public static string GetBuildVersion()
    {
        if (_buildVersion == null)
        {
            string buildVersion = "BuildVersionInfo_Error";
            TextAsset assetContents = Resources.Load<TextAsset>(fileName);
            if (assetContents != null)
            {
                buildVersion = "Next " + assetContents.text;
            }
            else
            {
                Debug.LogError("BuildVersion file not found at Assets/Resources/BuildVersion.txt");
            }
            _buildVersion = buildVersion;
        }
        return _buildVersion;
    }
}
