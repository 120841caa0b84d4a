/*
 * Builders that assemble a GoNoGo task from the task config, view elements and data source through
 * a general task builder. BuildTask stores the chosen dataset on the task config, then sets the
 * responder config, view config, item configurator and its dataset config, algorithm and algorithm
 * config before building. The factory methods supply the concrete task, trial, views, responder,
 * loggers and accumulator. The practice builder changes only the task type, and the remedial
 * builder also loads the "remedial" dataset instead of "assessment".
 */
using UnityEngine;
using TaskPattern;
using CoreSequence;
using PolyRulesGoNoGo.Shared;
using StateLogging;
using RALNOFEN.Scripting;
using Stimuli;
using PolyRulesGoNoGo;

namespace GoNoGo
{
	/// <summary>
	/// Only the task instance changes, so practice still loads the "assessment" dataset from the
	/// base.
	/// </summary>
	public class GoNoGoPracticeTaskBuilder : GoNoGoTaskBuilder
	{
        protected override GeneralTask UseTask()
        {
            return new GoNoGoPracticeTask();
        }
	}

	public class GoNoGoRemedialTaskBuilder : GoNoGoPracticeTaskBuilder
	{
        protected override GeneralTask UseTask()
        {
            return new GoNoGoRemedialTask();
        }

        /// <summary>
        /// Follows the same steps as the base BuildTask. The dataset swap itself comes from the
        /// UseDataset override, which the base method would also call virtually.
        /// </summary>
        public override ITask BuildTask()
        {
            GeneralTaskBuilder builder = BaseBuilder();

            // The dataset must be stored here before UseTaskItemConfiguratorConfig reads it a few
            // steps later.
            _taskConfig.Dataset = UseDataset(_dataSource);

            // This is null when the task config is not a timing config source, and the responder
            // config then gets a null timing config.
            ITaskTimingConfig taskTimingConfig = (TaskConfig as ITaskTimingConfigSource)?.TimingConfig;
            builder.SetResponderConfig(UseResponderConfig(taskTimingConfig));

            builder.SetTaskViewConfig(new GoNoGoTaskViewConfig {
                TerminationRulesCollectible = _taskConfig.TerminationRulesCollectible,
                TerminationRulesNav = _taskConfig.TerminationRulesNav,
                showDebugInfo = _taskConfig.ShowSessionDebugInfo,
                sessionTimerKey = _taskConfig.SessionTimedTaskProperties.Key
            });

            builder.SetItemConfigurator(UseItemConfigurator());

            builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(_taskConfig.Dataset));
            // The cast through object yields null when the algorithm does not implement
            // ITaskAlgorithm.
            builder.SetAlgorithm((object) _taskConfig.Algorithm as ITaskAlgorithm);
            builder.SetAlgorithmConfig(new TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtpConfig(0.5));

            return builder.Build(BuilderConfig);
        }

        protected override GoNoGoTaskDataset UseDataset(GoNoGoTaskDataSource dataSource)
        {
            return dataSource.DatasetWithKey("remedial");
        }
	}

    public class GoNoGoTaskBuilder : BaseTaskBuilder
    {
        /// <summary>
        /// These are as-casts: a config, view elements or data source of another type gives null,
        /// and the first member access on it throws NullReferenceException.
        /// </summary>
        protected GoNoGoTaskConfig _taskConfig => TaskConfig as GoNoGoTaskConfig;
        protected GoNoGoTaskControllerViewElements _viewElements => ViewElements as GoNoGoTaskControllerViewElements;
        protected GoNoGoTaskDataSource _dataSource => DataSource as GoNoGoTaskDataSource;

        public override ITask BuildTask()
        {
            GeneralTaskBuilder builder = BaseBuilder();

            // The chosen dataset is written back onto the shared task config, so the item
            // configurator config and anything else reading _taskConfig.Dataset see the same one.
            _taskConfig.Dataset = UseDataset(_dataSource);

            ITaskTimingConfig taskTimingConfig = (TaskConfig as ITaskTimingConfigSource)?.TimingConfig;
            builder.SetResponderConfig(UseResponderConfig(taskTimingConfig));

            builder.SetTaskViewConfig(new GoNoGoTaskViewConfig {
                TerminationRulesCollectible = _taskConfig.TerminationRulesCollectible,
                TerminationRulesNav = _taskConfig.TerminationRulesNav,
                showDebugInfo = _taskConfig.ShowSessionDebugInfo,
                sessionTimerKey = _taskConfig.SessionTimedTaskProperties.Key
            });

            builder.SetItemConfigurator(UseItemConfigurator());
                
            builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(_taskConfig.Dataset));
            builder.SetAlgorithm((object) _taskConfig.Algorithm as ITaskAlgorithm);
            builder.SetAlgorithmConfig(new TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtpConfig(0.5));

            return builder.Build(BuilderConfig);
        }

        protected override GeneralTask UseTask()
        {
            return new GoNoGoTask();
        }

        protected virtual GoNoGoTaskDataset UseDataset(GoNoGoTaskDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new GoNoGoTaskTrial();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new GoNoGoTaskView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.TaskViewElements;
        }

        protected override GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new GoNoGoTrialSequenceController();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new GoNoGoTaskStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.TaskViewElements.StimulusViewElements;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new GoNoGoTaskResponder();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            // An as-cast, so a timing config that is not a GeneralTaskTimingConfig arrives as
            // null.
            return new GoNoGoTaskResponderConfig { timingConfig = timingConfig as GeneralTaskTimingConfig };
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new GoNoGoTaskResponseView();
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.TaskViewElements.ResponseViewElements;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            // BuilderConfig must be a GoNoGoTaskBuilderConfig. Otherwise builderConfig is null and
            // reading StageInfo throws, and the summary logger below depends on the same cast.
            GoNoGoTaskBuilderConfig builderConfig = BuilderConfig as GoNoGoTaskBuilderConfig;
            return new GoNoGoTaskTrialLogger(builderConfig.StageInfo, builderConfig.AssessmentInfo, builderConfig.ScriptContext);
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            GoNoGoTaskBuilderConfig builderConfig = BuilderConfig as GoNoGoTaskBuilderConfig;
            return new GoNoGoTaskSummaryLogger(builderConfig.StageInfo, builderConfig.AssessmentInfo, builderConfig.ScriptContext, _taskConfig);
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new GoNoGoTaskAccumulator();
        }

        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return new GoNoGoTaskItemConfigurator();
        }

        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null)
        {
            return new GoNoGoTaskItemConfiguratorConfig { Dataset = dataset as GoNoGoTaskDataset };
        }
    }

    /// <summary>
    /// Read-only after construction. It carries the stage, assessment and script-context info that
    /// the trial and summary loggers are built with.
    /// </summary>
    public class GoNoGoTaskBuilderConfig : ITaskBuilderConfig
    {
        public GoNoGoTaskStageInfo StageInfo { get; private set; }
        public AssessmentInfo AssessmentInfo { get; private set; }
        public GlobalRuntimeContext ScriptContext { get; private set; }

        public GoNoGoTaskBuilderConfig(GoNoGoTaskStageInfo stageInfo, AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
        {
            StageInfo = stageInfo;
            AssessmentInfo = assessmentInfo;
            ScriptContext = scriptContext;
        }
    }
}
