/*
 * Builds the MOT task controller from a battery stage. The stage's settings are copied into a
 * MotTaskConfig, with its sizing and timing sub-configs, and paired with the panel's scene
 * elements. BeginTask records the stage and scripting context as logging meta, starts the EFMat
 * task with them and shows the quit panel. CreateTaskConfig reads both the logging meta and the
 * inherited base stage info, so the config carries whatever those hold when the controller is
 * created.
 */
using EFMat;
using RALNOFEN.Scripting;
using Stimuli;
using UnityEngine;

namespace Mot
{
    /// <summary>
    /// The panel of a MOT stage: turns the stage's settings into the task config and runs the MOT
    /// controller on its scene elements.
    /// </summary>
    public class MotTaskModePanel : EFMatTaskModePanel
    {
        [SerializeField] protected MotTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new MotTaskControllerConfig()
            {
                viewElements = controllerViewElements,
                taskConfig = CreateTaskConfig()
            };

            // Configure's result is cast with "as", so this returns null if Configure gives back
            // anything other than a MotTaskController.
            return new MotTaskController().Configure(controllerConfig) as MotTaskController;
        }

        private MotTaskConfig CreateTaskConfig()
        {
            // A base stage info of another type gives null here, and the first property read below
            // throws.
            var stageInfo = baseStageInfo as MotTaskStageInfo;
            // The field radius, dot radius, screen-fit flag and padding are copied twice, onto the
            // config and onto its sizingConfig. The single FeedbackTime feeds both feedbackTime
            // and timedoutFeedbackTime, and the stage's doubles are narrowed to float.
            return new MotTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = (MotTaskConfig.TaskOnlyType)stageInfo.TaskOnlyType,
                stimulusSetKey = stageInfo.StimulsSetKey,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                numberOfDots = stageInfo.NumberOfDots,
                dotRadius = (float)stageInfo.DotRadius,
                circularFieldRadius = (float)stageInfo.CircularFieldRadius,
                circleFitsScreenSize = stageInfo.CircleFitsScreenSize,
                circleResizePadding = stageInfo.CircleResizePadding,
                dotVelocity = (float)stageInfo.DotVelocity,
                cueingTime = stageInfo.CueingTime,
                trackingTime = stageInfo.TrackingTime,
                targetsPerBlock = stageInfo.TargetsPerBlock,
                nonTargetsPerBlock = stageInfo.NonTargetsPerBlock,
                RandomDeviationAlgorithm = stageInfo.RandomDeviationAlgorithm,
                difficultyAlgorithm = stageInfo.Algorithm,
                difficultyAlgorithmAdditionalTermination = stageInfo.AdditionalTermination,
                sizingConfig = new MotSizingConfig()
                {
                    circularFieldRadius = (float)stageInfo.CircularFieldRadius,
                    dotRadius = (float)stageInfo.DotRadius,
                    viewingDistance = (float)stageInfo.ViewingDistance,
                    physicalWidth = (float)stageInfo.DeviceWidth,
                    physicalHeight = (float)stageInfo.DeviceHeight,
                    fixationDistance = (float)stageInfo.FixationDistance,
                    dotsDistance = (float)stageInfo.DotsDistance,
                    circleFitsScreenSize = stageInfo.CircleFitsScreenSize,
                    circleResizePadding = stageInfo.CircleResizePadding
                },
                TimingConfig = new MotTimingConfig()
                {
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    timedoutFeedbackTime = (float)stageInfo.FeedbackTime,
                    trialTimeoutTime = (float)stageInfo.ResponseTimeoutTime
                }
            };
        }

        /// <summary>
        /// The parameter baseStageInfo hides the inherited field of the same name that
        /// CreateTaskConfig reads; inside this method the name always means the parameter.
        /// </summary>
        public void BeginTask(MotTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // CreateTaskConfig copies _loggingMeta into the task config, so it has to be assigned
            // before the controller is created.
            _loggingMeta = new EFMatLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            BeginEFMatTask(baseStageInfo, scriptContext);

            ShowQuitPanel();
        }
    }
}
