/*
 * Wraps a shared eye-tracking singleton in static helpers and defines a configurable battery stage
 * that starts the device and opens a log. The helpers forward straight to
 * PARTEyeTracking.instance, so tracking and log state live there and are shared by every caller,
 * including the stop stage. Execute first awaits StartTracking. Only if that succeeds does it use
 * LogBehavior to keep the current log, always replace it, or replace it only when the filename tag
 * differs. A failed start shows a blocking OK dialog and returns without touching the log.
 */
using System;
using System.Threading.Tasks;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Timing.Extensions;
using RALNOFEN.UI.Dialogs;
using LightJson;
using Stimuli;
using UnityEngine;

namespace Integrations.EyeTracker
{
    public static class EyeTracking
    {
        public static bool IsTracking => PARTEyeTracking.instance.WantEyeTracking;

        public static bool IsLogging => PARTEyeTracking.instance.IsLogging;

        /// <summary>
        /// Tag of the currently open log as the singleton reports it; the NewOnTagChange branch
        /// compares FilenameTag against it.
        /// </summary>
        public static string CurrentFilenameTag => PARTEyeTracking.instance.LogFilenameTag;

        /// <summary>
        /// BeginEyeTracking does not supply the result itself. Success is read from IsTracking
        /// after that call completes, and the same value is returned, so true means the flag was
        /// set at that moment.
        /// </summary>
        public static async Task<bool> StartTracking()
        {
            Debug.Log($"Starting eye tracking...");
            await PARTEyeTracking.instance.BeginEyeTracking();

            if (!IsTracking)
            {
                Debug.LogError($"Failed to start eye tracking.");
            }
            else
            {
                Debug.Log($"Eye tracking started.");
            }

            return IsTracking;
        }

        public static void StopTracking()
        {
            PARTEyeTracking.instance.EndEyeTracking();
        }

        // Start the main behavioral log - which runs across the entire experiment.
        public static void StartLogging(string filenameTag)
        {
            PARTEyeTracking.instance.BeginEyetrackingLog(filenameTag);
        }

        // End the current main behavioral log.
        public static void StopLogging()
        {
            PARTEyeTracking.instance.EndEyetrackingLog();
        }

        // Useful for start/stop events
        public static void LogEvent(string eventName, string eventData)
        {
            PARTEyeTracking.instance.LogEvent(eventName, eventData);
        }
    }

    // Start and end logging in these two stages.
    [PropertyChoiceTitle("Eye Tracking Start Logging", "EyeTrackingStart")]
    [PropertyChoiceInfo("Initialize the eye tracking device and begin logging.")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Eye Tracking Start")]
    [StringFieldDisplay(nameof(FilenameTag), "Filename Tag", "EyeTracking")]
    [EnumDropdownDisplay(nameof(LogBehavior), "Log Behavior", defaultValue: 0, nameof(GetLogBehaviorList))]
    public class EyeTrackingStartStageInfo : BatteryStageInfo
    {
        [DisplayInputField(nameof(StageLabel))]
        public string StageLabel { get; set; }
        [DisplayInputField(nameof(FilenameTag))]
        public string FilenameTag { get; set; }
        [DisplayInputField(nameof(LogBehavior))]
        public EyeTrackingLogBehavior LogBehavior { get; set; }
        
        public override string DisplayStageTypeText => "Eye Tracking Start Logging";
        public override string DisplayText => "Eye Tracking Start Logging";
        public override string DisplayName => "Eye Tracking Start Logging";
        
        /// <summary>
        /// These overrides make the stage non-testable and non-visualizable, always run, and accept
        /// any current values without validation.
        /// </summary>
        public override bool IsTestable => false;
        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => true;

        public override bool CurrentValuesValid() => true;

        public override bool GetShouldRun(GlobalRuntimeContext globalContext) => true;

        public override int GetTargetFrameRate() => 0;

        /// <summary>
        /// No input rectification is registered for this stage.
        /// </summary>
        public override void UpdateStateVarRectifier(RALNOFEN.Parameters.InputRectificationContainer rectifier)
        {
        }

        /// <summary>
        /// Supplies the dropdown options named in the EnumDropdownDisplay attribute, pairing each
        /// EyeTrackingLogBehavior value, cast to int, with its display label.
        /// </summary>
        public static System.Collections.Generic.List<RALNOFEN.Parameters.ValueNamePair> GetLogBehaviorList()
        {
            return new()
            {
                new RALNOFEN.Parameters.ValueNamePair((int)EyeTrackingLogBehavior.NewOnTagChange, "New Only On Tag Change"),
                new RALNOFEN.Parameters.ValueNamePair((int)EyeTrackingLogBehavior.AlwaysNew, "Always New"),
                new RALNOFEN.Parameters.ValueNamePair((int)EyeTrackingLogBehavior.AlwaysKeep, "Always Keep"),
            };
        }

        public async Task Execute()
        {
            var startTracking = await EyeTracking.StartTracking();
            if (!startTracking)
            {
                // The dialog callback clears this flag, and the loop below yields one frame at a
                // time until it does, so Execute does not complete while the error is on screen.
                var modalOpen = true;
                ModalDialog.ShowSimpleModal(
                    ModalDialog.Mode.OK,
                    "Eye Tracking Error",
                    "Failed to find the eye tracking device.",
                    (_) => modalOpen = false,
                    null,
                    true);
                while (modalOpen)
                {
                    await Cysharp.Threading.Tasks.UniTask.Yield();
                }
                // Returns without opening a log, so a failed start leaves the logging state
                // unchanged.
                return;
            }

            // Open a log if we aren't already logging, or if the tag has changed.
            if (LogBehavior == EyeTrackingLogBehavior.AlwaysKeep)
            {
                // Reuses any log that is already open, even if its tag differs from FilenameTag.
                if (!EyeTracking.IsLogging)
                    EyeTracking.StartLogging(FilenameTag);
            }
            else if (LogBehavior == EyeTrackingLogBehavior.AlwaysNew)
            {
                // Stops unconditionally, whether or not a log is open, then opens a fresh log with
                // this stage's tag.
                EyeTracking.StopLogging();
                EyeTracking.StartLogging(FilenameTag);
            }
            else if (LogBehavior == EyeTrackingLogBehavior.NewOnTagChange)
            {
                // Opens a log only if none is open; otherwise the tag comparison decides. That
                // comparison ignores case, so an open tag of "eyetracking" matches "EyeTracking"
                // and the log is kept. FilenameTag must not be null when a log is open, because
                // Equals is called on it.
                if (!EyeTracking.IsLogging)
                {
                    EyeTracking.StartLogging(FilenameTag);
                }
                else if (!FilenameTag.Equals(EyeTracking.CurrentFilenameTag, StringComparison.InvariantCultureIgnoreCase))
                {
                    EyeTracking.StopLogging();
                    EyeTracking.StartLogging(FilenameTag);
                }
            }
        }
    }
}
