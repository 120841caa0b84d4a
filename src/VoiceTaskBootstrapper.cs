using System;
using System.Collections.Generic;
using _TelmeMexCore.VoiceTaskDataSystem;
using _Tasks._EFMat.Shared.GTP;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using Stimuli;
using Stimuli.BKBSentences;
using Stimuli.Transforms;
using Stimuli.VoiceStimulus;
using TaskPattern;
using VoiceTask;

/// <summary>
/// Bootstraps the BKB and BUC listening tasks, run as a stage or as a local assessment's task
/// configuration: reads the datasets of the stage's module and the stage's trial blocks, builds
/// the task config and the controller on the panel's view elements. A gamified stage (the voice
/// runner) builds the gamified tasks, whose views hand the trials to the game, and begins in its
/// game scene through GameSceneManager; a quit unloads the scene.
/// </summary>
public class VoiceTaskBootstrapper : GeneralTaskBootstrapper
{
    protected VoiceTaskStageInfo stageInfo;
    protected VoiceTaskConfig taskConfig;

    private IBinaryOutcomeAlgorithm Algorithm => ((ISentenceTaskParameters)stageInfo).GetAlgorithm();

    protected override void InitializeAlgorithm()
    {
        stageInfo = GtpHelper.CastToConcreteType<VoiceTaskStageInfo>(cvr);
        Algorithm.Initialize(0.5);
    }

    /// <summary>
    /// The algorithm moves the controlled parameters of the assessment (or of the stage run on
    /// its own).
    /// </summary>
    protected override void CheckAlgorithmStatus()
    {
        IPropertyGroup controlled = (IPropertyGroup)assessmentInfo ?? stageInfo;
        (Algorithm as IControlSource)?.RegisterControlledParameters(ControlledParameterTemplate.Gather(controlled));
    }

    /// <summary>
    /// A stage run on its own plays one voice stimulus of its module, with feedback shown.
    /// </summary>
    private AssessmentInfo CreateDefaultAssessmentInfo()
    {
        StimulusBase voice = stageInfo is BKBTaskStageInfo ? new VoiceStimulusBKB() : new VoiceStimulusBUC();
        voice.TransformCollection = new TransformCollection { Transforms = new List<TransformBase>() };
        return new AssessmentInfo
        {
            Name = stageInfo.StageLabel,
            StagePrecursor = new NoStagePrecursor(),
            StageTargetFrameRate = new NoStageTargetFrameRate(),
            StimulusCollection = new StimulusCollection { Stimuli = { voice } },
            TestingFeatures = new TestingFeatures { DisplayFeedbackPositive = true, DisplayFeedbackNegative = true },
            TaskConfiguration = stageInfo
        };
    }

    /// <summary>
    /// The module's datasets serve the trial blocks' lookups; the trial blocks are the module's
    /// JSON file the stage names (none when it has no such file).
    /// </summary>
    private JsonValue LoadTrialBlocks()
    {
        VoiceTaskJsonDataSet dataSet = stageInfo is BKBTaskStageInfo
            ? new BKBTaskJsonDataSet(new JsonValue(), false)
            : new BUCTaskJsonDataSet(new JsonValue());
        string trialBlocks = dataSet.GetJson(stageInfo.TrialBlockJson);
        return trialBlocks == null ? new JsonValue() : JsonReader.Parse(trialBlocks);
    }

    protected VoiceTaskConfig CreateTaskConfig()
    {
        assessmentInfo ??= CreateDefaultAssessmentInfo();
        taskConfig = new VoiceTaskConfig
        {
            // The responder times out only with a positive trialTimeoutTime (seconds).
            TimingConfig = new VoiceTaskTimingConfig(stageInfo.TrialIntervalMs, stageInfo.TimeOutTime)
            {
                trialTimeoutTime = (float)(stageInfo.TimeOutTime.GetTimeOutTime() / 1000)
            },
            BuilderConfig = new VoiceTaskBuilderConfig(stageInfo, assessmentInfo, scriptContext),
            EnableTutorial = stageInfo.EnableTutorial,
            UseTimeOut = stageInfo.UseTimeOut,
            TrialBlockJsonOverride = LoadTrialBlocks(),
            Algorithm = Algorithm,
            AssessmentInfo = assessmentInfo,
            layout = stageInfo.Layout,
            startRotation = (float)stageInfo.StartRotation,
            circleOffset = (float)stageInfo.CircleOffset,
            sizeOffset = (float)stageInfo.SizeOffset,
            itemRotation = (float)stageInfo.ItemRotation,
            maxNumberOfResponseSet = stageInfo.MaxNumberOfResponseSet,
            maxNumberOfAnswer = stageInfo.MaxNumberOfAnswer
        };
        return taskConfig;
    }

    protected override ITaskController CreateController()
    {
        var controllerConfig = new VoiceTaskControllerConfig
        {
            viewElements = (VoiceTaskControllerViewElements)cvq,
            taskConfig = CreateTaskConfig()
        };
        return new VoiceTaskController
            {
                tasksBuilder = stageInfo is IGamifiedTaskStageInfo
                    ? new GamifiedVoiceTaskTasks { ViewElements = controllerConfig.viewElements, TaskConfig = controllerConfig.taskConfig }
                    : null
            }
            .Configure(controllerConfig);
    }

    protected override void StartController()
    {
        if (stageInfo is IGamifiedTaskStageInfo gamified)
            GameSceneManager.BeginTask(gamified, taskConfig, controller, FinishTask, modePanel.OnConfirmedQuit);
        else
            base.StartController();
    }

    public override void AbortTask(Action finishCallback)
    {
        if (stageInfo is IGamifiedTaskStageInfo)
            GameSceneManager.AbortTask(finishCallback);
        else
            base.AbortTask(finishCallback);
    }
}
