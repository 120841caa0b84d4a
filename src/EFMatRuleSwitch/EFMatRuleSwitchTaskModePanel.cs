/*
 * Starts an EFMat rule switch stage. BeginTask records the stage and scripting context for logging
 * and hands the stage to the base panel. CreateController builds the task config from that stage
 * and wraps it, together with the scene's view elements, in a configured rule switch controller.
 * An older rule switch stage is first rewritten as JSON into an EFMat stage and then takes the
 * same path.
 */
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using SequenceGeneratorAlgorithm;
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
        /// <summary>
        /// Set in the inspector and passed to the controller config as its view elements.
        /// </summary>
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

            // The as cast gives null if Configure returns an object that is not an
            // EFMatRuleSwitchController.
            return new EFMatRuleSwitchController().Configure(controllerConfig) as EFMatRuleSwitchController;
        }

        /// <summary>
        /// Needs baseStageInfo to be an EFMatRuleSwitchTaskStageInfo, because any other stage makes
        /// stageInfo null and the first property read throws. The logging meta read here is the one
        /// BeginTask last stored.
        /// </summary>
        private EFMatRuleSwitchTaskConfig CreateTaskConfig()
        {
            var stageInfo = baseStageInfo as EFMatRuleSwitchTaskStageInfo;
            // The stage keeps its timings and panel scale as doubles, and they are narrowed to
            // float here, so a value like 0.1 becomes the nearest float.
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
            // The logging meta is stored before BeginEFMatTask, so a task config built from that
            // call onward carries this stage's serialized info. The quit panel is shown after the
            // start.
            _loggingMeta = new EFMatLoggingMeta()
            {
                serializedBatteryStageInfo = baseStageInfo.Serialize(),
                serializedScriptingContext = scriptContext.Serialize()
            };

            BeginEFMatTask(baseStageInfo, scriptContext);

            ShowQuitPanel();
        }

        /// <summary>
        /// The older rule switch stage runs here as an EFMat rule switch stage: its label, stimuli,
        /// pre-task time and the colour and shape assessments it counts sets for, in the order of
        /// its first assessment. It names no tutorial, practice or remedial block, so none runs;
        /// the other timings are the EFMat stage's defaults.
        /// </summary>
        public void BeginTask(RuleSwitchStageInfo stageInfo, GlobalRuntimeContext scriptContext)
        {
            // Each assessment flag is on only when its set count is above zero:
            // ColorAssessmentSets 2 and ShapeAssessmentSets 0 turn colour on and shape off. Mixed
            // assessment has no flag here, so only its count is passed. Stimulus type and first
            // assessment travel as integers, so the older and EFMat enum values are matched by
            // number, not by name.
            var mapped = new EFMatRuleSwitchTaskStageInfo();
            // The generator is given as a nested object whose Type is the serialization key of the
            // standard rule switch generator, with the same three set counts as the stage.
            mapped.Deserialize(new JsonObject
            {
                ["StageLabel"] = stageInfo.StageLabel,
                ["StimType"] = (int)stageInfo.StimType,
                ["PreTaskTime"] = stageInfo.PreTaskTime,
                ["EnableColorTutorial"] = false,
                ["EnableColorPractice"] = false,
                ["EnableColorRemedial"] = false,
                ["EnableColorAssessment"] = stageInfo.ColorAssessmentSets > 0,
                ["EnableShapeTutorial"] = false,
                ["EnableShapePractice"] = false,
                ["EnableShapeRemedial"] = false,
                ["EnableShapeAssessment"] = stageInfo.ShapeAssessmentSets > 0,
                ["EnableMixedTutorial"] = false,
                ["EnableMixedPractice"] = false,
                ["EnableMixedRemedial"] = false,
                ["MixedAssessmentSets"] = stageInfo.MixedAssessmentSets,
                ["ColorAssessmentSets"] = stageInfo.ColorAssessmentSets,
                ["ShapeAssessmentSets"] = stageInfo.ShapeAssessmentSets,
                ["SequenceGenerator"] = new JsonObject
                {
                    ["Type"] = PropertyGroupExtensions.GetSerializationKey(typeof(EFMatRuleSwitchStandardSequenceGenerator)),
                    ["FirstAssessment"] = (int)stageInfo.FirstAssessment,
                    ["MixedAssessmentSets"] = stageInfo.MixedAssessmentSets,
                    ["ColorAssessmentSets"] = stageInfo.ColorAssessmentSets,
                    ["ShapeAssessmentSets"] = stageInfo.ShapeAssessmentSets
                }
            });
            // Going through the other overload means the logging meta records the mapped EFMat
            // stage, not the older stage.
            BeginTask(mapped, scriptContext);
        }
    }
}
