using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Audio;
using RALNOFEN.Scripting;
using Stimuli;
using EFMat;

/// <summary>
///	Interface for handling the general presentation of the XR psychophysics tasks
/// </summary>
public class XRPsysBaseTaskModePanel : EFMatTaskModePanel
{
    /// <summary>
    /// Builds the logging metadata from the serialized stage info and scripting context before the
    /// quit panel is shown.
    /// </summary>
    public void BeginTask(XRPsysBaseStageInfo baseStageInfo, GlobalRuntimeContext scriptContext) //Initialize logging
    {
        _loggingMeta = new EFMatLoggingMeta()
        {
            serializedBatteryStageInfo = baseStageInfo.Serialize(),
            serializedScriptingContext = scriptContext.Serialize()
        };

        ShowQuitPanel();
    }
}
