/*
 * Base builder for the Sternberg tasks. Its factory overrides supply the task, views, trial,
 * responder, loggers and accumulator, and BaseBuilder sets an infinite-sequence algorithm. The
 * three protected properties reinterpret the inherited TaskConfig, ViewElements and DataSource
 * with `as`, so each is null when the assigned object is of another type. Dataset, item
 * configurator and its config are left null here; subclasses pick the dataset and set the
 * configurator directly on the builder.
 */
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewDmccSternberg
{
    public class DmccSternbergBaseTaskBuilder : CoreTaskBuilder
    {
        /// <summary>
        /// Null when TaskConfig is not a DmccSternbergTaskConfig. The assessment builder writes
        /// dataSource, dataset and stimulusSet through this property.
        /// </summary>
        protected DmccSternbergTaskConfig _taskConfig { get { return TaskConfig as DmccSternbergTaskConfig; } }
        protected CoreTaskControllerViewElements _viewElements { get { return ViewElements as CoreTaskControllerViewElements; } }
        protected DmccSternbergDataSource _dataSource { get { return DataSource as DmccSternbergDataSource; } }

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();

            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new DmccSternbergTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new DmccSternbergTaskView();
        }

        /// <summary>
        /// includeProgess defaults to false; the practice builder calls this with no argument.
        /// </summary>
        protected virtual DmccSternbergTaskViewConfig UseTaskViewConfig(bool includeProgess = false)
        {
            DmccSternbergTaskViewConfig config = new DmccSternbergTaskViewConfig
            {
                includeProgess = includeProgess
            };

            return config;
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.TaskElements;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new DmccSternbergTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new DmccSternbergStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.TaskElements.StimulusViewElements;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new DmccSternbergResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new DmccSternbergResponseView();
        }

        /// <summary>
        /// The timing config is narrowed with `as`, so a timing config of any other type, or the
        /// default null, leaves config.timingConfig null.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            DmccSternbergResponderConfig config = new DmccSternbergResponderConfig();
            config.timingConfig = timingConfig as DmccSternbergTimingConfig;

            return config;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.TaskElements.ResponseViewElements;
        }

        protected override ICoreTaskLoggingMeta UseLoggingMeta()
        {
            // Hands back whatever logging meta the task config holds, so _taskConfig must be a
            // DmccSternbergTaskConfig when this runs.
            return _taskConfig.LoggingMeta;
        }

        protected override ICoreTaskLogger UseTaskLogger()
        {
            return new DmccSternbergTaskLogger();
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new DmccSternbergTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new DmccSternbergSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new DmccSternbergAccumulator();
        }

        /// <summary>
        /// Returns no dataset; the assessment, practice and remedial builders override this to
        /// fetch a keyed dataset from the data source.
        /// </summary>
        protected virtual DmccSternbergDataset UseDataset(DmccSternbergDataSource dataSource)
        {
            return null;
        }

        /// <summary>
        /// Returns null; the assessment builder sets its configurator itself with
        /// SetItemConfigurator.
        /// </summary>
        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }

        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }

        protected virtual DmccSternbergItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            DmccSternbergItemConfigurator itemConfigurator = new DmccSternbergItemConfigurator();

            return itemConfigurator;
        }

        /// <summary>
        /// Pairs the given dataset with the stimulus set already stored on the task config, so
        /// stimulusSet must be assigned before this is called, as the assessment builder does.
        /// </summary>
        protected virtual DmccSternbergItemConfiguratorConfig ItemConfiguratorConfig(DmccSternbergDataset dataset)
        {
            DmccSternbergItemConfiguratorConfig itemConfigConfig = new DmccSternbergItemConfiguratorConfig
            {
                dataset = dataset,
                stimulusSet = _taskConfig.stimulusSet
            };

            return itemConfigConfig;
        }
    }
}
