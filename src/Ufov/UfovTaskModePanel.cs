/*
 * Builds and starts the controller for a UFOV stage. BeginTask first stores logging meta made from
 * the serialized stage info and script context, and then calls BeginEFMatTask, so any task config
 * built afterwards carries that meta. CreateController wraps the serialized scene elements and the
 * result of CreateTaskConfig in a UfovTaskControllerConfig. CreateTaskConfig binds the stage's
 * duration sources to its difficulty algorithm, then copies the stage settings into the task,
 * sizing and timing configs, casting the double settings to float.
 */
using EFMat;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;

namespace Ufov
{
    /// <summary>
    /// The panel of a UFOV stage: turns the stage's settings into the task config and runs the
    /// UFOV controller on its scene elements.
    /// </summary>
    public class UfovTaskModePanel : EFMatTaskModePanel
    {
        /// <summary>
        /// Passed unchanged to the controller config.
        /// </summary>
        [SerializeField] protected UfovTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new UfovTaskControllerConfig()
            {
                viewElements = controllerViewElements,
                taskConfig = CreateTaskConfig()
            };

            // The as cast yields null if Configure returns something other than a
            // UfovTaskController.
            return new UfovTaskController().Configure(controllerConfig) as UfovTaskController;
        }

        private UfovTaskConfig CreateTaskConfig()
        {
            // If the stage info is not a UfovTaskStageInfo, stageInfo is null and the first
            // property read in the loop below throws NullReferenceException.
            var stageInfo = baseStageInfo as UfovTaskStageInfo;
            // The duration sources step from the stage's difficulty algorithm (an "Algorithm"
            // source); each is bound to it and initialized once before the first trial.
            foreach (var source in new[] { stageInfo.FixationDuration, stageInfo.MaskDuration, stageInfo.PresentationDuration })
            {
                // A missing source is skipped here, and the config below still receives null for
                // that duration.
                if (source == null) continue;
                source.SetAlgorithm(stageInfo.Algorithm);
                source.Initialize();
            }
            // trialTimeoutTime takes the stage's ResponseTimeoutTime. The response view uses
            // feedbackTime and timedoutFeedbackTime to choose how long feedback stays up, and
            // TaskOnlyType is cast straight into the config's enum.
            return new UfovTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = (UfovTaskConfig.TaskOnlyType)stageInfo.TaskOnlyType,
                stimulusSetKey = stageInfo.StimulsSetKey,
                enablePractice = stageInfo.EnablePractice,
                enableStarPractice = stageInfo.EnableStarPractice,
                enableFacePractice = stageInfo.EnableFacePractice,
                enableRemedial = stageInfo.EnableRemedial,
                fixationDuration = stageInfo.FixationDuration,
                maskDuration = stageInfo.MaskDuration,
                presentationDuration = stageInfo.PresentationDuration,
                enabledButtonOpacity = stageInfo.EnabledButtonOpacity,
                disabledButtonOpacity = stageInfo.DisabledButtonOpacity,
                difficultyAlgorithm = stageInfo.Algorithm,
                difficultyAlgorithmAdditionalTermination = stageInfo.AdditionalTermination,
                sizingConfig = new UfovSizingConfig()
                {
                    circularFieldRadius = (float)stageInfo.CircularFieldRadius,
                    circleFitsScreenSize = stageInfo.CircleFitsScreenSize,
                    circleResizePadding = stageInfo.CircleResizePadding,
                    targetSize = (float)stageInfo.TargetSize,
                    distractorSize = (float)stageInfo.DistractorSize,
                    centralStimulusSize = (float)stageInfo.CentralStimulusSize,
                    distractor1Eccentricity = (float)stageInfo.Distractor1Eccentricity,
                    distractor2Eccentricity = (float)stageInfo.Distractor2Eccentricity,
                    distractor3Eccentricity = (float)stageInfo.Distractor3Eccentricity,
                    viewingDistance = (float)stageInfo.ViewingDistance,
                    physicalWidth = (float)stageInfo.DeviceWidth,
                    physicalHeight = (float)stageInfo.DeviceHeight
                },
                TimingConfig = new UfovTimingConfig()
                {
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    timedoutFeedbackTime = (float)stageInfo.TimedOutFeedbackTime,
                    trialTimeoutTime = (float)stageInfo.ResponseTimeoutTime
                }
            };
        }

        public void BeginTask(UfovTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // This is set before BeginEFMatTask because CreateTaskConfig copies _loggingMeta into
            // the task config.
            _loggingMeta = new EFMatLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            BeginEFMatTask(baseStageInfo, scriptContext);

            // The quit panel is shown only after the task has been started.
            ShowQuitPanel();
        }
    }
}
