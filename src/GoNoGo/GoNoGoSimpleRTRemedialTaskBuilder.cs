/*
 * Builds a remedial task whose trials come from the dataset numbered by RemedialTaskNumber.
 * BuildTask repeats the simple RT build sequence, using that numbered dataset in place of the
 * practice one.
 */
namespace GoNoGo
{
    using TaskPattern;

    public class GoNoGoSimpleRTRemedialTaskBuilder : GoNoGoSimpleRTPracticeTaskBuilder
    {
        /// <summary>
        /// Selects a remedial dataset. The data source creates keys from 0 up to
        /// MaxRemedialAttempts minus one, and DatasetWithKey returns null for any other number.
        /// </summary>
        public int RemedialTaskNumber
        {
            get;
            set;
        }

        protected override GeneralTask UseTask() => new GoNoGoSimpleRTRemedialTask();

        /// <summary>
        /// For example, a count of 2 gives the key "simple_rt_remedial_2".
        /// </summary>
        protected GoNoGoSimpleRTTaskDataset UseDataset(GoNoGoSimpleRTTaskDataSource dataSource, int count) =>
            dataSource.DatasetWithKey("simple_rt_remedial_" + count.ToString());

        public override ITask BuildTask()
        {
            var taskBuilder = BaseBuilder();

            // Must be set before UseTaskItemConfiguratorConfig reads _taskConfig.Dataset further
            // down.
            _taskConfig.Dataset = UseDataset(_dataSource, RemedialTaskNumber);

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
    }
}
