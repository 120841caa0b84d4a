/*
 * Builds a countermanding stage's controller from the stage settings and starts the stage.
 * BeginTask records the serialized stage info and script context as logging metadata, then hands
 * the stage to BeginEFMatTask and shows the quit panel. CreateController wraps the scene's view
 * elements and a task config built by CreateTaskConfig into a congruency controller config, which
 * configures an EFMatCountermandingTaskController. CreateTaskConfig copies the stage's switches,
 * round counts, remedial thresholds and timings, and carries _loggingMeta into the config for the
 * task's loggers.
 */
using RALNOFEN.Scripting;
using EFMat;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

namespace EFMatCountermanding
{
    /// <summary>
    /// The panel of a countermanding stage: copies the stage's settings into the task config and
    /// runs the countermanding controller on the scene's view elements.
    /// </summary>
    public class EFMatCountermandingTaskModePanel : EFMatTaskModePanel
    {
        /// <summary>
        /// Assigned in the scene; passed to the controller config as its viewElements.
        /// </summary>
        [SerializeField] protected EFMatCountermandingTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new EFMatCongruencyTaskControllerConfig()
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            };

            // Configure's result is cast back with as, so a Configure that returned another type
            // would yield null here.
            return new EFMatCountermandingTaskController().Configure(controllerConfig) as EFMatCountermandingTaskController;
        }

        private EFMatCongruencyTaskConfig CreateTaskConfig()
        {
            // Reads the inherited baseStageInfo field, not BeginTask's parameter of the same name;
            // if that field is not an EFMatCountermandingTaskStageInfo, stageInfo is null and the
            // property reads below throw NullReferenceException.
            var stageInfo = baseStageInfo as EFMatCountermandingTaskStageInfo;
            // The countermanding stage reuses the congruency task config type; only the fields set
            // here come from the stage.
            return new EFMatCongruencyTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = stageInfo.TaskOnlyType,
                taskOnly = stageInfo.TaskOnlyType != EFMatCongruencyTaskConfig.TaskOnlyType.None,
                enableTargetTutorial = stageInfo.EnableTargetTutorial,
                enableTargetPractice = stageInfo.EnableTargetPractice,
                enableTargetRemedial = stageInfo.EnableTargetRemedial,
                enableTargetAssessment = stageInfo.EnableTargetAssessment,
                enableNonTargetTutorial = stageInfo.EnableNonTargetTutorial,
                enableNonTargetPractice = stageInfo.EnableNonTargetPractice,
                enableNonTargetRemedial = stageInfo.EnableNonTargetRemedial,
                enableNonTargetAssessment = stageInfo.EnableNonTargetAssessment,
                enableMixedTutorial = stageInfo.EnableMixedTutorial,
                enableMixedPractice = stageInfo.EnableMixedPractice,
                enableMixedRemedial = stageInfo.EnableMixedRemedial,
                numPracticeRoundsEachSide = stageInfo.NumPracticeRoundsEachSide,
                numTrainingRoundsEachSide = stageInfo.NumTrainingRoundsEachSide,
                numMixedPracticeLeftTargetRounds = stageInfo.NumMixedPracticeLeftTargetRounds,
                numMixedPracticeRightTargetRounds = stageInfo.NumMixedPracticeRightTargetRounds,
                numMixedPracticeLeftNonTargetRounds = stageInfo.NumMixedPracticeLeftNonTargetRounds,
                numMixedPracticeRightNonTargetRounds = stageInfo.NumMixedPracticeRightNonTargetRounds,
                numMixedLeftTargetRounds = stageInfo.NumMixedLeftTargetRounds,
                numMixedRightTargetRounds = stageInfo.NumMixedRightTargetRounds,
                numMixedLeftNonTargetRounds = stageInfo.NumMixedLeftNonTargetRounds,
                numMixedRightNonTargetRounds = stageInfo.NumMixedRightNonTargetRounds,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                mixedPracticeErrorsForRemedial = stageInfo.MixedPracticeErrorsForRemedial,
                TimingConfig = new EFMatCongruencyTimingConfig()
                {
                    responseTime = (float)stageInfo.ResponseTime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    itiTime = (float)stageInfo.ITITime
                },
            };
        }

        /// <summary>
        /// The baseStageInfo parameter shadows the inherited field that CreateTaskConfig reads.
        /// </summary>
        public void BeginTask(EFMatCountermandingTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Set before BeginEFMatTask so any task config built afterwards carries this stage's
            // serialized info and context.
            _loggingMeta = new EFMatLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            BeginEFMatTask(baseStageInfo, scriptContext);

            // Called after the task has been started.
            ShowQuitPanel();
        }
    }
}
