/*
 * Battery stage that ends the eye-tracking session begun by the start stage, with no options
 * beyond a label. Execute closes the shared log through EyeTracking.StopLogging, then shuts the
 * device down with StopTracking, the reverse of the start stage's order.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Timing.Extensions;
using Stimuli;

namespace Integrations.EyeTracker
{
    [PropertyChoiceTitle("Eye Tracking Stop Logging", "EyeTrackingStop")]
    [PropertyChoiceInfo("Shut down the eye tracking device and stop logging.")]
    [StringFieldDisplay(nameof(StageLabel), "Stage Label", "Eye Tracking Stop")]
    public class EyeTrackingStopStageInfo : BatteryStageInfo
    {
        [DisplayInputField(nameof(StageLabel))]
        public string StageLabel { get; set; }
        
        public override string DisplayStageTypeText => "Eye Tracking Stop Logging";
        public override string DisplayText => "Eye Tracking Stop Logging";
        public override string DisplayName => "Eye Tracking Stop Logging";
        
        public override bool IsTestable => false;
        public override bool IsVisualizable => false;
        public override bool UsesStandardEditor => true;

        public override bool CurrentValuesValid() => true;
        public override bool GetShouldRun(GlobalRuntimeContext globalContext) => true;
        public override int GetTargetFrameRate() => 0;

        public override void UpdateStateVarRectifier(RALNOFEN.Parameters.InputRectificationContainer rectifier)
        {
        }
        
        /// <summary>
        /// Runs synchronously and calls StopLogging even when no log is open, leaving that case to
        /// the singleton.
        /// </summary>
        public void Execute()
        {
            EyeTracking.StopLogging();
            EyeTracking.StopTracking();
        }
    }
}
