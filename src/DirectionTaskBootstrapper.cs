using System.Collections.Generic;
using _Tasks._EFMat.Shared.GTP;
using DirectionTask;
using LightJson;
using RALNOFEN.Parameters;
using TaskPattern;

/// <summary>
/// Bootstraps the direction task, usually as a local assessment's task configuration: restores
/// the algorithm state saved under the stage's AlgorithmKey, builds the task config and the
/// controller on the panel's view elements, and saves the state when the task finishes.
/// </summary>
public class DirectionTaskBootstrapper : GeneralTaskBootstrapper
{
    protected DirectionTaskStageInfo stageInfo;
    protected DirectionTaskConfig taskConfig;

    protected override void InitializeAlgorithm()
    {
        stageInfo = GtpHelper.CastToConcreteType<DirectionTaskStageInfo>(cvr);
        // Saved state is read only when saving is on and reset is off.
        JsonValue savedState = stageInfo.SaveAlgorithmState && !stageInfo.ResetAlgorithmState
            ? GetSavedAlgorithmState(stageInfo.AlgorithmKey)
            : new JsonValue();
        stageInfo.Algorithm.Initialize(0.5);
        if (savedState.IsNull) return;
        if (stageInfo.Algorithm is Algorithm.AdaptiveDifficultyAlgorithm.ISerializableAdaptiveDifficultyAlgorithm serializable)
        {
            serializable.DeserializeState(savedState, true);
        }
    }

    /// <summary>
    /// The algorithm moves the controlled parameters of the assessment (or of the stage run on
    /// its own).
    /// </summary>
    protected override void CheckAlgorithmStatus()
    {
        IPropertyGroup controlled = (IPropertyGroup)assessmentInfo ?? stageInfo;
        (stageInfo.Algorithm as IControlSource)?.RegisterControlledParameters(ControlledParameterTemplate.Gather(controlled));
    }

    protected DirectionTaskConfig CreateTaskConfig()
    {
        taskConfig = new DirectionTaskConfig
        {
            // The responder times out only with a positive trialTimeoutTime (seconds).
            TimingConfig = new DirectionTaskTimingConfig(stageInfo.TrialIntervalMs, stageInfo.TimeOutTime)
            {
                trialTimeoutTime = (float)(stageInfo.TimeOutTime.GetTimeOutTime() / 1000)
            },
            BuilderConfig = new DirectionTaskBuilderConfig(stageInfo, assessmentInfo, scriptContext),
            TaskOnly = stageInfo.TaskOnly,
            EnableTutorial = stageInfo.EnableTutorial,
            EnablePractice = stageInfo.EnablePractice,
            EnableRemedial = stageInfo.EnableRemedial,
            UseTimeOut = stageInfo.UseTimeOut,
            Algorithm = stageInfo.Algorithm,
            StimulusDirection = stageInfo.StimulusDirection,
            DirectionMode = stageInfo.StimulusDirection.DirectionMode,
            InputMode = stageInfo.InputMode,
            AssessmentInfo = assessmentInfo
        };
        return taskConfig;
    }

    protected override ITaskController CreateController()
    {
        return new DirectionTaskController().Configure(new DirectionTaskControllerConfig
        {
            viewElements = (DirectionTaskControllerViewElements)cvq,
            taskConfig = CreateTaskConfig()
        });
    }

    protected override void OnTaskFinished()
    {
        // Saved under the key InitializeAlgorithm reads it from.
        if (stageInfo.SaveAlgorithmState)
            SaveAlgorithmState(stageInfo.Algorithm, stageInfo.AlgorithmKey, null);
    }
}
