/*
 * Builds a Corsi task controller for one stage. Each setting of the stage info is copied into a
 * new EFMatCorsiTaskConfig, and that config is passed with the scene's view elements to the
 * controller. BeginTask first records the serialized stage info and script context as logging
 * meta, because CreateTaskConfig copies _loggingMeta into the config. It then starts the task and
 * shows the quit panel.
 */
using RALNOFEN.Scripting;
using EFMat;
using Stimuli;
using UnityEngine;

namespace EFMatCorsi
{
    /// <summary>
    /// The panel of a Corsi stage: copies the stage's settings into the task config and runs the
    /// Corsi controller on the scene's view elements.
    /// </summary>
    public class EFMatCorsiTaskModePanel : EFMatTaskModePanel
    {
        [SerializeField] protected EFMatCorsiTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var controllerConfig = new EFMatCorsiTaskControllerConfig()
            {
                viewElements = controllerViewElements,
                taskConfg = CreateTaskConfig()
            };

            return new EFMatCorsiTaskController().Configure(controllerConfig) as EFMatCorsiTaskController;
        }

        private EFMatCorsiTaskConfig CreateTaskConfig()
        {
            // The cast expects stage info of the Corsi type. The time settings are cast to float,
            // and several values are renamed on the way: EnableDistractors becomes isComplex,
            // SpanLengths becomes difficultyAlgorithm, and Sequence becomes sequencesType.
            var stageInfo = baseStageInfo as EFMatCorsiTaskStageInfo;
            return new EFMatCorsiTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = stageInfo.TaskOnlyType,
                enableTutorial = stageInfo.EnableTutorial,
                enablePractice = stageInfo.EnablePractice,
                enableRemedial = stageInfo.EnableRemedial,
                isComplex = stageInfo.EnableDistractors,
                canSelectDuplicate = stageInfo.CanSelectDuplicate,
                usingDragMode = stageInfo.UsingDragMode,
                showComplexPercentage = stageInfo.ShowComplexPercentage,
                practiceErrorsForRemedial = stageInfo.PracticeErrorsForRemedial,
                fixedPracticeTrials = stageInfo.FixedPracticeTrials,
                fixedRemedialTrials = stageInfo.FixedRemedialTrials,
                numTrials = stageInfo.NumTrials,
                difficultyAlgorithm = stageInfo.SpanLengths,
                sequencesType = stageInfo.Sequence,
                TimingConfig = new EFMatCorsiTimingConfig()
                {
                    stimDisplayTime = (float)stageInfo.StimDisplayTime,
                    betweenCueDelay = (float)stageInfo.BetweenCueDelay,
                    itiDelay = (float)stageInfo.ITIDelay,
                    selectionTime = (float)stageInfo.SelectionTime,
                    distractorTimeLimit = (float)stageInfo.DistractorTimeLimit
                },
            };
        }

        public void BeginTask(EFMatCorsiTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // The logging meta must be set before BeginEFMatTask, so that it is in place for any
            // task config created from then on.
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
