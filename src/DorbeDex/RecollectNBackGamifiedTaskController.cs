using System;
using CoreNBack;
using Stimuli;
using TaskPattern;

namespace DorbeDex
{
    /// <summary>The CoreNBack controller whose blocks are played in the n-back game.</summary>
    public class RecollectNBackGamifiedTaskController : CoreNBackTaskController
    {
        protected override void BuildTasks()
        {
            Tasks = new RecollectNBackGamifiedTasks
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements
            };
            Tasks.BuildTasks();
        }
    }

    /// <summary>CoreNBack's blocks, each built for the game.</summary>
    public class RecollectNBackGamifiedTasks : CoreNBackTasks
    {
        protected override CoreNBackAssessmentTaskBuilder AssessmentBuilder() => new RecollectNBackGamifiedTaskBuilder("assessment", () => new CoreNBackTask());

        protected override CoreNBackAssessmentTaskBuilder PracticeBuilder() => new RecollectNBackGamifiedTaskBuilder("practice", () => new CoreNBackPracticeTask());

        protected override CoreNBackAssessmentTaskBuilder RemedialBuilder() => new RecollectNBackGamifiedTaskBuilder("remedial", () => new CoreNBackRemedialTask());

        protected override CoreNBackAssessmentTaskBuilder TutorialBuilder() => new RecollectNBackGamifiedTutorialTaskBuilder();
    }

    /// <summary>
    /// A CoreNBack block of the dataset with the key, played in the game: each picture is a gem the
    /// runner collects (a press) or passes by, answered through the game's response view; no
    /// stimulus view, since the game shows the gem.
    /// </summary>
    public class RecollectNBackGamifiedTaskBuilder : CoreNBackAssessmentTaskBuilder
    {
        private readonly string datasetKey;
        private readonly Func<GeneralTask> task;

        public RecollectNBackGamifiedTaskBuilder(string datasetKey, Func<GeneralTask> task)
        {
            this.datasetKey = datasetKey;
            this.task = task;
        }

        protected override CoreNBackDataset UseDataset(CoreNBackDataSource dataSource) => dataSource.DatasetWithKey(datasetKey);

        protected override GeneralTask UseTask() => task();

        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() => new RecollectNBackGamifiedTrialSequenceController();

        protected override GeneralTaskView UseStimulusView() => null;

        protected override ITaskViewElements UseStimulusViewElements() => null;

        protected override GeneralTaskResponseView UseResponseView() => new RecollectNBackGamifiedResponseViewAdapter();

        protected override ITaskViewElements UseResponseViewElements() => null;

        protected override GeneralTaskTrialLogger UseTrialLogger() => new RecollectNBackGamifiedTrialLogger();
    }

    /// <summary>The tutorial block in the game, stepped through by the parallel tutorial of the stage's context.</summary>
    public class RecollectNBackGamifiedTutorialTaskBuilder : RecollectNBackGamifiedTaskBuilder
    {
        public RecollectNBackGamifiedTutorialTaskBuilder() : base("tutorial", () => new CoreNBackPracticeTask())
        {
        }

        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController() =>
            new RecollectNBackGamifiedTutorialTrialSequenceController(GlobalServiceProvider.GetContextId<RecollectNBackGamifiedTaskStageInfo>());
    }
}
