/*
 * EFMat-based mode panel for MNRead. BeginTask builds the logging meta from the serialized stage
 * info and script context, then starts the EFMat task and shows the quit panel. CreateController
 * configures an MNReadTaskController with the serialized view elements and a task config. That
 * config holds the logging meta plus feedback and trial timeout times from the stage info.
 */
using RALNOFEN.Scripting;
using RALNOFEN.Utility;
using EFMat;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Finders;
using CoreTP;
using RALNOFEN.Audio;
using MuriFeedback;

namespace MNRead
{
    public class MNReadTaskModePanel : EFMatTaskModePanel
    {
        [SerializeField] protected MNReadTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new MNReadTaskControllerConfig()
                {
                    viewElements = controllerViewElements,
                    taskConfig = CreateTaskConfig()
                };

            return new MNReadTaskController().Configure(controllerConfig) as MNReadTaskController;
        }

        private MNReadTaskConfig CreateTaskConfig()
        {
            var taskConfig = baseStageInfo as MNReadTaskStageInfo;
            return new MNReadTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                TimingConfig = new MNReadTimingConfig()
                {
                    feedbackTime = (float)taskConfig.FeedbackTime,
                    trialTimeoutTime = (float)taskConfig.ResponseTimeoutTime
                },
            };
        }

        /// <summary>
        /// CreateTaskConfig reads the inherited baseStageInfo field, not this parameter, and copies
        /// _loggingMeta, which is assigned here before BeginEFMatTask.
        /// </summary>
        public void BeginTask(MNReadTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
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
