/*
 * Builds a CoreNBack task from the current stage's settings, runs it through the base panel and
 * copies its results back onto the stage. BeginTask records the stage and scripting context for
 * logging and then starts the base task. The base task obtains its controller from
 * CreateController, which reads the stage through CreateTaskConfig. When the controller finishes,
 * ControllerDone writes the difficulty and error outputs before the base handling runs. The
 * logging meta is state shared across these calls and has to be set before the config is built.
 */
using EFMat;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using Stimuli;
using TaskPattern;
using UnityEngine;

namespace CoreNBack
{
    /// <summary>
    /// The panel of a CoreNBack stage: turns the stage's settings into the task config, runs the
    /// n-back controller on its scene elements, and at the end writes the stage's output fields.
    /// </summary>
    public class CoreNBackTaskModePanel : EFMatTaskModePanel
    {
        /// <summary>
        /// Scene objects the controller drives; they are assigned in the inspector and passed
        /// unchanged into the controller config.
        /// </summary>
        [SerializeField] protected CoreNBackTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            // The as cast yields null if Configure returns anything other than a
            // CoreNBackTaskController.
            return new CoreNBackTaskController().Configure(new CoreNBackTaskControllerConfig
            {
                viewElements = controllerViewElements,
                taskConfig = CreateTaskConfig()
            }) as CoreNBackTaskController;
        }

        protected CoreNBackTaskConfig CreateTaskConfig()
        {
            // baseStageInfo must be a CoreNBackTaskStageInfo here; any other type leaves stageInfo
            // null, and the first property read then throws.
            var stageInfo = baseStageInfo as CoreNBackTaskStageInfo;
            // Mostly a one-to-one copy of the stage's settings. stimSizeScale falls back to 1 when
            // the stage gives zero or less (0 becomes 1, 1.5 stays 1.5), and the four timing
            // values are narrowed to float.
            return new CoreNBackTaskConfig
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = stageInfo.TaskOnlyType,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                tutorialMode = stageInfo.TutorialMode,
                stimType = stageInfo.StimType,
                stimulusSetKey = stageInfo.StimulsSetKey,
                numTrials = stageInfo.NumTrials,
                numTargets = stageInfo.NumTargets,
                numLures = stageInfo.NumLures,
                numItemsInStimSet = stageInfo.NumItemsInStimSet,
                fixedPracticeTrials = stageInfo.FixedPracticeTrials,
                fixedRemedialTrials = stageInfo.FixedRemedialTrials,
                fixedTutorialTrials = stageInfo.FixedTutorialTrials,
                startingDifficulty = stageInfo.StartingDifficulty,
                difficultyAlgorithm = stageInfo.Algorithm,
                difficultyChangeProperties = stageInfo.DifficultyChangeProperties,
                saveAlgorithmState = stageInfo.SaveAlgorithmState,
                algorithmStateKey = stageInfo.AlgorithmStateKey,
                resetAlgorithmState = stageInfo.ResetAlgorithmState,
                sessionTimedTaskProperties = stageInfo.SessionTimedTaskProperties,
                showAssessmentFeedback = stageInfo.ShowAssessmentFeedback,
                showFeedbackSquare = stageInfo.ShowFeedbackSquare,
                stimSizeScale = stageInfo.StimSizeScale > 0 ? (float)stageInfo.StimSizeScale : 1f,
                disableBackgroundImage = stageInfo.DisableBackgroundImage,
                enableAudio = stageInfo.EnableAudio,
                TimingConfig = new CoreNBackTimingConfig
                {
                    responseTimeoutTime = (float)stageInfo.ResponseTimeoutTime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    feedbackLingerDuration = (float)stageInfo.FeedbackLingerDuration,
                    itiAfterFeedback = (float)stageInfo.ITIAfterFeedback
                }
            };
        }

        /// <summary>
        /// scriptContext is serialized here, so it must not be null on this path.
        /// </summary>
        public void BeginTask(CoreNBackTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Set before BeginEFMatTask, because CreateTaskConfig copies it into the config.
            _loggingMeta = new EFMatLoggingMeta
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };
            BeginEFMatTask(baseStageInfo, scriptContext);
            // The quit panel is shown only once the task has been started.
            ShowQuitPanel();
        }

        /// <summary>The assessment's levels and errors go to the stage's output fields.</summary>
        protected override void ControllerDone(ITaskController controller)
        {
            // Outputs are written only when the controller is a CoreNBackTaskController holding a
            // CoreNBackTaskOutput and the stage is a CoreNBack stage. In any other case the stage
            // is left untouched.
            if ((controller as CoreNBackTaskController)?.FinalOutput is CoreNBackTaskOutput output && baseStageInfo is CoreNBackTaskStageInfo stageInfo)
            {
                stageInfo.CurrentDifficultyOut = output.CurrentDifficulty;
                stageInfo.HighestDifficultyOut = output.HighestDifficulty;
                stageInfo.ErrorCountOut = output.ErrorCount;
                // Script outputs are pushed only when a scripting context exists, and only after
                // the three fields above are set.
                if (scriptContext != null) stageInfo.PopulateScriptContextOutputs(scriptContext);
            }
            // Runs in every case and after the outputs are written, so the base handling already
            // sees the filled fields.
            base.ControllerDone(controller);
        }
    }
}
