/*
 * Assembles the simple RT assessment task. It picks the dataset, responder, view, item
 * configurator and algorithm settings and hands them to the general builder, and supplies the
 * simple RT task, response view, trial logger and accumulator that the task later casts to.
 * Subclasses swap the task and the dataset through UseTask and UseDataset.
 */
namespace GoNoGo
{
    using _Tasks._EFMat.Shared.GTP;
    using TaskPattern;

    public class GoNoGoSimpleRTTaskBuilder : GoNoGoTaskBuilder
    {
        /// <summary>
        /// Null when DataSource is of another type, in which case the DatasetWithKey call in
        /// UseDataset throws.
        /// </summary>
        protected GoNoGoSimpleRTTaskDataSource _dataSource => DataSource as GoNoGoSimpleRTTaskDataSource;

        public override ITask BuildTask()
        {
            GeneralTaskBuilder taskBuilder = BaseBuilder();
            // Stored on the task config before the item configurator config further down reads it.
            _taskConfig.Dataset = UseDataset(_dataSource);

            // Null when TaskConfig is not a timing source; it is passed to UseResponderConfig as
            // it is.
            ITaskTimingConfig timingConfig = (TaskConfig as ITaskTimingConfigSource)?.TimingConfig;
            taskBuilder.SetResponderConfig(
                UseResponderConfig(timingConfig)
            );

            taskBuilder.SetTaskViewConfig(
                new GoNoGoTaskViewConfig
                {
                    TerminationRulesCollectible = _taskConfig.TerminationRulesCollectible,
                    TerminationRulesNav = _taskConfig.TerminationRulesNav,
                    showDebugInfo = _taskConfig.ShowSessionDebugInfo,
                    sessionTimerKey = _taskConfig.SessionTimedTaskProperties.Key
                });

            taskBuilder.SetItemConfigurator(UseItemConfigurator());
            taskBuilder.SetItemConfiguratorConfig(
                UseTaskItemConfiguratorConfig(_taskConfig.Dataset)
            );

            taskBuilder.SetAlgorithm(_taskConfig.Algorithm as ITaskAlgorithm);
            taskBuilder.SetAlgorithmConfig(
                new TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtpConfig(0.5)
            );

            return taskBuilder.Build(BuilderConfig);
        }

        protected override GeneralTask UseTask()
        {
            return new GoNoGoSimpleRTTask();
        }

        /// <summary>
        /// Matches the key the data source fills only when practice is disabled; otherwise the
        /// lookup yields null.
        /// </summary>
        protected virtual GoNoGoSimpleRTTaskDataset UseDataset(GoNoGoSimpleRTTaskDataSource dataSource) =>
            dataSource.DatasetWithKey("simple_rt_assessment");

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new GoNoGoSimpleRTTaskResponseView();
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            // Cast with as, so a builder config of another type yields null and the property reads
            // below throw.
            var assessmentLoggerConfig = BuilderConfig as GoNoGoTaskBuilderConfig;
            return new GoNoGoSimpleRTTaskTrialLogger(
                assessmentLoggerConfig.StageInfo,
                assessmentLoggerConfig.AssessmentInfo,
                assessmentLoggerConfig.ScriptContext);
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            // GoNoGoSimpleRTTask casts TaskAccumulator to this type, so the task and the
            // accumulator must stay paired.
            return new GoNoGoSimpleRTTaskAccumulator();
        }
    }
}
