/*
 * Assembles the assessment ITask for the foraging task on top of BaseTaskBuilder. BuildTask takes
 * the "assessment" dataset from the data source and wires the item configurator, its config and
 * the algorithm into a GeneralTaskBuilder. The Use* overrides supply the foraging-specific trial,
 * views, responder, loggers and accumulator. TaskConfig, ViewElements, DataSource and
 * BuilderConfig must be set before BuildTask runs, as ForagingTaskTasks does.
 */
using TaskPattern;
using UnityEngine;
using ForagingTask;
using _Tasks._EFMat.Shared.GTP;
using RALNOFEN.Utility;
using RALNOFEN.Scripting;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using NewMuri;
using Stimuli;

namespace ForagingTask
{
    public class ForagingTaskBaseTaskBuilder : BaseTaskBuilder
    {
        private ForagingTaskConfig taskConfig => TaskConfig as ForagingTaskConfig;
        private ForagingTaskControllerViewElements viewElements => ViewElements as ForagingTaskControllerViewElements;
        private ForagingTaskDataSource dataSource => DataSource as ForagingTaskDataSource;
        public override ITask BuildTask()
        {
            GeneralTaskBuilder builder = BaseBuilder();

            // The dataset is stored on the config before the configurator config is built. It is
            // null if the data source has no "assessment" entry.
            taskConfig.Dataset = dataSource.DatasetWithKey("assessment");

            builder.SetItemConfigurator(UseItemConfigurator());

            // The dataset is passed explicitly, so the configurator draws trials from the same
            // instance the data source built.
            builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(taskConfig.Dataset));

            builder.SetAlgorithm(taskConfig.Algorithm as ITaskAlgorithm);

            // Only the adaptive scan algorithm gets an algorithm config here; any other algorithm
            // is set without one.
            if (taskConfig.Algorithm is TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtp)
            {
                builder.SetAlgorithmConfig(new TaskPattern.Algorithm.AdaptiveScan.AdaptiveScanAlgorithmGtpConfig(
                    0.5));
            }

            return builder.Build(BuilderConfig);
        }

        protected override ITaskViewElements UseStimulusViewElements() => viewElements.TaskViewElements.StimulusViewElements;
        protected override ITaskViewElements UseResponseViewElements() => viewElements.TaskViewElements.ResponseViewElements;
        protected override GeneralTask UseTask() => new ForagingTask();
        protected override GeneralTaskTrial UseTrial() => new ForagingTaskTrial();
        protected override GeneralTaskView UseStimulusView() => new ForagingTaskStimulusView();
        protected override GeneralTaskResponder UseResponder() => new ForagingTaskResponder();
        /// <summary>
        /// The as cast leaves timingConfig null when the supplied config is not a
        /// GeneralTaskTimingConfig.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null) => new ForagingTaskResponderConfig { timingConfig = timingConfig as GeneralTaskTimingConfig };
        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            // Both loggers need BuilderConfig to be a ForagingTaskBuilderConfig, and each takes
            // its stage info, assessment info and script context.
            var builderConfig = BuilderConfig.CastToConcreteType<ForagingTaskBuilderConfig>();
            return new ForagingTaskTrialLogger(builderConfig.StageInfo, builderConfig.AssessmentInfo, builderConfig.ScriptContext);
        }
        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            var builderConfig = BuilderConfig.CastToConcreteType<ForagingTaskBuilderConfig>();
            return new ForagingTaskSummaryLogger(builderConfig.StageInfo, builderConfig.AssessmentInfo, builderConfig.ScriptContext);
        }
        protected override GeneralTaskAccumulator UseAccumulator() => new ForagingTaskAccumulator();
        protected override ITaskItemConfigurator UseItemConfigurator() => new ForagingTaskItemConfigurator();
        /// <summary>
        /// Combines the timing config, the dataset argument and the stimulus collection from
        /// AssessmentInfo. A dataset of another type becomes null through the as cast.
        /// </summary>
        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null)
        {
            var tc = TaskConfig.CastToConcreteType<ForagingTaskConfig>();
            return new ForagingTaskItemConfiguratorConfig(
                tc.TimingConfig as ForagingTaskTimingConfig,
                dataset as ForagingTaskDataset,
                tc.AssessmentInfo.StimulusCollection);
        }
    }
}
