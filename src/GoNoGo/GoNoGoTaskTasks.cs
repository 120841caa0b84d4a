using System.Collections.Generic;
using System.Reflection;
using EFMat;
using JALVOTIA;
using LightJson;
using LightJson.Serialization;
using TaskPattern;
using UnityEngine;

namespace GoNoGo
{
    /// <summary>
    /// Settings of a GoNoGo task variant (GoNoGo or simple reaction time) that the stage sets.
    /// </summary>
    public interface ITaskParameters
    {
    }

    public class GoNoGoTaskDataSourceConfig : ITaskDataSourceConfig
    {
        public GoNoGoTaskConfig TaskConfig;
        public string DatasetId;
        public DatasetSourceAssetSet DatasetSourceAssetSet;
        public JsonValue DatasetSourceJsonOverride;
    }

    /// <summary>
    /// Loads the trial data JSON and keeps the datasets by key: "assessment" always, and
    /// "remedial" when remedial rounds are enabled. Lookups of other keys return null.
    /// </summary>
    public class GoNoGoTaskDataSource : ITaskDataSource
    {
        protected GoNoGoTaskDataSourceConfig _config;
        private Dictionary<string, GoNoGoTaskDataset> _goNoGoDatasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as GoNoGoTaskDataSourceConfig;
            CreateDataSets();
        }

        protected virtual void CreateDataSets()
        {
            _goNoGoDatasets = new Dictionary<string, GoNoGoTaskDataset>();
            _goNoGoDatasets.Add("assessment", CreateDataset());
            if (_config.TaskConfig.EnableRemedial)
            {
                _goNoGoDatasets.Add("remedial", CreateDataset());
            }
        }

        private GoNoGoTaskDataset CreateDataset()
        {
            return new GoNoGoTaskDataset(new GoNoGoTaskDatasetConfig
            {
                TaskConfig = _config.TaskConfig,
                TrialStimulusConfigs = LoadTrialDataJson(_config.DatasetId)
            }).CreateTrialsForTask();
        }

        /// <summary>
        /// A non-null JSON override wins; otherwise the JSON text is looked up by id in the asset
        /// set. A missing or unreadable source is logged and gives null.
        /// </summary>
        protected GoNoGoTrialStimulusConfigs LoadTrialDataJson(string datasetId)
        {
            try
            {
                JsonValue json = _config.DatasetSourceJsonOverride;
                if (json.IsNull)
                {
                    var assetSet = _config.DatasetSourceAssetSet ?? _config.TaskConfig.DatasetSourceAssetSet;
                    json = JsonReader.Parse(assetSet.GetJsonText(datasetId, null));
                }
                return GoNoGoTrialStimulusConfigs.FromJson(json.AsJsonObject);
            }
            catch (System.Exception e)
            {
                Debug.LogException(e);
                return null;
            }
        }

        public GoNoGoTaskDataset DatasetWithKey(string key)
        {
            return _goNoGoDatasets != null && _goNoGoDatasets.ContainsKey(key) ? _goNoGoDatasets[key] : null;
        }
    }

    /// <summary>
    /// Builds the tasks of a GoNoGo stage in running order. For GoNoGo: tutorial (UseTutorial),
    /// practice and remedial (EnablePractice, EnableRemedial), assessment. For simple reaction
    /// time (SimpleRTTaskParameters): with practice, the tutorial, practice and one remedial round
    /// per allowed attempt; without, the assessment. Each task gets its own shallow copy of the
    /// config, since a builder writes its dataset into it.
    /// </summary>
    public class GoNoGoTaskTasks : GeneralTaskTasks
    {
        public GoNoGoTaskConfig GoNoGoTaskConfig => TaskConfig as GoNoGoTaskConfig;

        protected bool IsSimpleRT => GoNoGoTaskConfig.TaskParameters is SimpleRTTaskParameters;

        /// <summary>
        /// The tutorial is built only when the stage asks for it, for this class and the
        /// variants that build their own tutorial.
        /// </summary>
        public override void BuildTasks()
        {
            Tasks = new List<ITask>();
            CreateDataSource();
            if (GoNoGoTaskConfig.UseTutorial)
            {
                CreateTutorialTask();
            }
            CreatePracticeTask();
            CreateAssessmentTask();
        }

        protected override void CreateDataSource()
        {
            GoNoGoTaskDataSource dataSource = IsSimpleRT ? new GoNoGoSimpleRTTaskDataSource() : new GoNoGoTaskDataSource();
            dataSource.Configure(new GoNoGoTaskDataSourceConfig
            {
                TaskConfig = ShallowCloneConfig(GoNoGoTaskConfig),
                DatasetId = GoNoGoTaskConfig.DatasetId,
                DatasetSourceAssetSet = GoNoGoTaskConfig.DatasetSourceAssetSet,
                DatasetSourceJsonOverride = GoNoGoTaskConfig.DatasetSourceJsonOverride,
            });
            DataSource = dataSource;
        }

        protected override void CreateTutorialTask()
        {
            if (!GoNoGoTaskConfig.UseTutorial)
            {
                return;
            }
            // The simple RT tutorial runs on the practice dataset, so it needs practice enabled.
            if (IsSimpleRT && !GoNoGoTaskConfig.EnablePractice)
            {
                return;
            }
            Tasks.Add(Configure(IsSimpleRT ? new GoNoGoSimpleRTTutorialPracticeTaskBuilder() : (GoNoGoTaskBuilder)new GoNoGoTutorialTaskBuilder()).BuildTask());
        }

        protected override void CreatePracticeTask()
        {
            if (!GoNoGoTaskConfig.EnablePractice)
            {
                return;
            }

            if (IsSimpleRT)
            {
                Tasks.Add(Configure(new GoNoGoSimpleRTPracticeTaskBuilder()).BuildTask());
                if (GoNoGoTaskConfig.EnableRemedial)
                {
                    int attempts = ((SimpleRTTaskParameters)GoNoGoTaskConfig.TaskParameters).MaxRemedialAttempts;
                    for (int i = 0; i < attempts; i++)
                    {
                        var builder = Configure(new GoNoGoSimpleRTRemedialTaskBuilder());
                        builder.RemedialTaskNumber = i;
                        Tasks.Add(builder.BuildTask());
                    }
                }
                return;
            }

            Tasks.Add(Configure(new GoNoGoPracticeTaskBuilder()).BuildTask());
            if (GoNoGoTaskConfig.EnableRemedial)
            {
                Tasks.Add(Configure(new GoNoGoRemedialTaskBuilder()).BuildTask());
            }
        }

        protected override void CreateAssessmentTask()
        {
            // The simple RT data source has no assessment dataset in practice mode.
            if (IsSimpleRT && GoNoGoTaskConfig.EnablePractice)
            {
                return;
            }
            Tasks.Add(Configure(IsSimpleRT ? new GoNoGoSimpleRTTaskBuilder() : new GoNoGoTaskBuilder()).BuildTask());
        }

        private T Configure<T>(T builder) where T : GoNoGoTaskBuilder
        {
            builder.DataSource = DataSource;
            builder.TaskConfig = ShallowCloneConfig(GoNoGoTaskConfig);
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = GoNoGoTaskConfig.BuilderConfig;
            return builder;
        }

        protected virtual GoNoGoTaskConfig ShallowCloneConfig(GoNoGoTaskConfig taskConfig) => EFMatCloneUtil.ShallowClone(taskConfig);
    }

    /// <summary>
    /// The simple RT tutorial: the tutorial sequencing on the practice dataset.
    /// </summary>
    public class GoNoGoSimpleRTTutorialPracticeTaskBuilder : GoNoGoSimpleRTTutorialTaskBuilder
    {
        protected override GoNoGoSimpleRTTaskDataset UseDataset(GoNoGoSimpleRTTaskDataSource dataSource) =>
            dataSource.DatasetWithKey("simple_rt_practice");
    }

    /// <summary>
    /// The GoNoGo tutorial: the assessment task's parts with the tutorial sequencing, keyed by the
    /// running stage's context id.
    /// </summary>
    public class GoNoGoTutorialTaskBuilder : GoNoGoTaskBuilder
    {
        protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new GoNoGoTutorialTrialSequenceController(GlobalServiceProvider.GetContextId<Stimuli.GoNoGoTaskStageInfo>());
        }
    }

    public class GoNoGoTaskControllerConfig : ITaskControllerConfig
    {
        public GoNoGoTaskControllerViewElements viewElements;
        public GoNoGoTaskConfig taskConfig;
    }

    /// <summary>
    /// Scene references of a GoNoGo stage; TaskViewElements holds the stimulus and response view
    /// elements the builders hand on.
    /// </summary>
    public class GoNoGoTaskControllerViewElements : GeneralTaskControllerViewElements, ITaskViewElements
    {
        [field: SerializeField]
        public GoNoGoTaskViewElements TaskViewElements { get; private set; }

        public Transform container;

        /// <summary>The trial data JSONs by dataset id.</summary>
        public DatasetSourceAssetSet datasetSourceAssetSet;
    }

    /// <summary>
    /// Builds the stage's tasks and runs them in order; done when the runner has gone through
    /// them.
    /// </summary>
    public class GoNoGoTaskController : GeneralTaskController
    {
        protected GoNoGoTaskControllerConfig _config => Config as GoNoGoTaskControllerConfig;
        public GoNoGoTaskTasks tasksBuilder;
        protected GoNoGoTaskRunner tasksRunner;

        protected override void BuildTasks()
        {
            // A builder already assigned is kept.
            if (tasksBuilder == null)
            {
                tasksBuilder = new GoNoGoTaskTasks
                {
                    TaskConfig = _config.taskConfig,
                    ViewElements = _config.viewElements
                };
            }

            tasksBuilder.BuildTasks();
        }

        protected override void PrepareBegin()
        {
            tasksRunner = new GoNoGoTaskRunner
            {
                Tasks = tasksBuilder.Tasks
            };
        }

        protected override bool DoBegin()
        {
            // Completion arrives later through the runner's callback.
            tasksRunner.Run(RunnerDone);
            return false;
        }

        /// <summary>
        /// The last task's output goes to the stage context's notification center, when there is
        /// one, and the controller ends when its feedback is done; else it ends at once.
        /// </summary>
        protected void RunnerDone()
        {
            var contextId = GlobalServiceProvider.GetContextId<Stimuli.GoNoGoTaskStageInfo>();
            if (GlobalServiceProvider.TryGetResourceFromContext(contextId, "notificationCenter", out CYVETIA.Core.NotificationCenter notificationCenter))
            {
                notificationCenter.AddOneTimeListener("feedbackDone", _ => ControllerDone());
                notificationCenter.PostNotification("stageDoneShowFeedback", tasksRunner.CurrentTask?.TaskOutput(), _ => ControllerDone());
                return;
            }
            ControllerDone();
        }
    }

    /// <summary>
    /// Runs the tasks one after another. A remedial task right after the current one runs only
    /// when the current one failed practice.
    /// </summary>
    public class GoNoGoTaskRunner
    {
        public List<ITask> Tasks { get; set; }
        public ITask CurrentTask => _currentTask;

        protected ITask _currentTask;
        protected ITask _nextTask;
        protected System.Action _runTasksDone;

        public void Run(System.Action runTasksDone)
        {
            _runTasksDone = runTasksDone;
            _nextTask = null;
            _currentTask = null;
            RunNextTask(null);
        }

        protected void RunNextTask(ITask currentTask)
        {
            _nextTask = NextTask(currentTask);

            if (_nextTask == null)
            {
                // Cleared before it is invoked, so it fires once per Run.
                var done = _runTasksDone;
                _runTasksDone = null;
                done?.Invoke();
                return;
            }

            _currentTask = _nextTask;
            _currentTask.Begin(RunNextTask);
        }

        protected virtual ITask NextTask(ITask currentTask)
        {
            if (currentTask == null)
            {
                return TaskAtIndex(0);
            }

            var next = NextTaskInList(currentTask);
            if (!FailedPractice(currentTask))
            {
                // Remedial rounds are skipped after a passed practice.
                while (next is IRemedialTask)
                {
                    next = NextTaskInList(next);
                }
            }
            return next;
        }

        /// <summary>True when the task reports failed practice in its EFMat output.</summary>
        protected virtual bool FailedPractice(ITask currentTask)
        {
            return currentTask.TaskOutput() is EFMatTaskOutput output && output.failedPractice;
        }

        protected ITask NextTaskInList(ITask task)
        {
            if (task == null)
            {
                return TaskAtIndex(0);
            }

            int index = Tasks.IndexOf(task);
            return index < 0 ? null : TaskAtIndex(index + 1);
        }

        protected ITask TaskAtIndex(int index)
        {
            if (Tasks == null || index < 0 || index >= Tasks.Count)
            {
                return null;
            }
            return Tasks[index];
        }
    }
}
