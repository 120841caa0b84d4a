using System.Reflection;
using Tobii.Research.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace Start
{
    /// <summary>
    /// The eye tracker spawner the start scene holds, with its tracker object (the prefab it
    /// spawns once): the eye tracking manager (PARTEyeTracking, with its gaze marker) and the eye
    /// tracker SDK's objects.
    /// </summary>
    public static class EyeTrackerPart
    {
        public static void Build()
        {
            var spawnerObject = new GameObject("PARTEyeTrackerSpawner");
            spawnerObject.SetActive(false);
            var spawner = spawnerObject.AddComponent<PARTEyeTrackerSpawner>();

            GameObject tracker = spawner.EyeTrackerPrefab;
            tracker.name = "PARTEyeTracking";
            tracker.AddComponent<EyeTracker>();
            tracker.AddComponent<Calibration>();
            tracker.AddComponent<ScreenBasedSaveData>();
            tracker.AddComponent<TrackBoxGuide>();
            PARTEyeTracking tracking = tracker.AddComponent<PARTEyeTracking>();

            // The settings' apply button is not part of the tracker object; this build has no
            // settings menu to hold one.
            FieldInfo applyButton = typeof(PARTEyeTracking).GetField("OnApplySettingsButton", BindingFlags.Instance | BindingFlags.NonPublic);
            if (applyButton.GetValue(tracking) is Button made && made != null) Object.DestroyImmediate(made.gameObject);
            applyButton.SetValue(tracking, null);

            spawnerObject.SetActive(true);
        }
    }
}
