using RALNOFEN.Scripting;
using EFMat;
using EFMatCongruency;
using Stimuli;
using UnityEngine;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// The panel of an EFMat rule switch stage: copies the stage's settings into the task config
    /// and runs the rule switch controller on the scene's view elements. The letter-number blocks
    /// read downloaded data through the config's dataAccessor, which a stage does not carry.
    /// </summary>
    public class EFMatRuleSwitchTaskModePanel : EFMatTaskModePanel
    {
        [SerializeField] protected EFMatCongruencyTaskControllerViewElements controllerViewElements;

        protected override EFMatGeneralTaskController CreateController()
        {
            var taskConfig = CreateTaskConfig();
            var controllerConfig = new EFMatRuleSwitchControllerConfig()
            {
                viewElements = controllerViewElements,
                // The controller reads taskConfig, its base class taskConfg: both are the same.
                taskConfig = taskConfig,
                taskConfg = taskConfig
            };

            return new EFMatRuleSwitchController().Configure(controllerConfig) as EFMatRuleSwitchController;
        }

        private EFMatRuleSwitchTaskConfig CreateTaskConfig()
        {
            var stageInfo = baseStageInfo as EFMatRuleSwitchTaskStageInfo;
            return new EFMatRuleSwitchTaskConfig()
            {
                LoggingMeta = _loggingMeta,
                taskOnlyType = stageInfo.TaskOnlyType,
                stimType = stageInfo.StimType,
                enableNewTutorial = stageInfo.EnableNewTutorial,
                enableColorTutorial = stageInfo.EnableColorTutorial,
                enableColorPractice = stageInfo.EnableColorPractice,
                enableColorRemedial = stageInfo.EnableColorRemedial,
                enableColorAssessment = stageInfo.EnableColorAssessment,
                enableShapeTutorial = stageInfo.EnableShapeTutorial,
                enableShapePractice = stageInfo.EnableShapePractice,
                enableShapeRemedial = stageInfo.EnableShapeRemedial,
                enableShapeAssessment = stageInfo.EnableShapeAssessment,
                enableMixedTutorial = stageInfo.EnableMixedTutorial,
                enableMixedPractice = stageInfo.EnableMixedPractice,
                enableMixedRemedial = stageInfo.EnableMixedRemedial,
                mixedAssessmentSets = stageInfo.MixedAssessmentSets,
                colorAssessmentSets = stageInfo.ColorAssessmentSets,
                shapeAssessmentSets = stageInfo.ShapeAssessmentSets,
                letterNumberAssessmentSets = stageInfo.LetterNumberAssessmentSets,
                singlePracticeErrorsForRemedial = stageInfo.SinglePracticeErrorsForRemedial,
                mixedPracticeErrorsForRemedial = stageInfo.MixedPracticeErrorsForRemedial,
                maxRepeatExactType = stageInfo.MaxRepeatExactType,
                maxRepeatSwitch = stageInfo.MaxRepeatSwitch,
                maxRepeatCongruent = stageInfo.MaxRepeatCongruent,
                maxRepeatIncongruent = stageInfo.MaxRepeatIncongruent,
                maxRepeatCongruentSwitch = stageInfo.MaxRepeatCongruentSwitch,
                maxRepeatIncongruentSwitch = stageInfo.MaxRepeatIncongruentSwitch,
                sequenceGenerator = stageInfo.SequenceGenerator,
                stimSeparation = stageInfo.StimSeparation,
                panelScale = (float)stageInfo.PanelScale,
                TimingConfig = new EFMatRuleSwitchTimingConfig()
                {
                    preTaskTime = (float)stageInfo.PreTaskTime,
                    responseTime = (float)stageInfo.ResponseTime,
                    stimDisplayTime = (float)stageInfo.StimDisplayTime,
                    feedbackTime = (float)stageInfo.FeedbackTime,
                    itiTime = (float)stageInfo.ITITime
                },
            };
        }

        public void BeginTask(EFMatRuleSwitchTaskStageInfo baseStageInfo, GlobalRuntimeContext scriptContext)
        {
            // Assigned before BeginEFMatTask because CreateTaskConfig copies _loggingMeta into the
            // config.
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
