/*
 * Supplies the concrete parts that the inherited EFMatTaskBuilder assembles into a congruency
 * task. Each Use* override returns a fresh task, trial, view, responder, logger or accumulator
 * object, and BaseBuilder adds a simple sequence algorithm to the builder the base produces. The
 * typed properties reinterpret the base TaskConfig, ViewElements and DataSource with 'as', so they
 * yield null when the stored object is of another type. Several factories return null here for
 * subclasses to override, and the two virtual item-configurator helpers let a subclass pick a
 * configurator per key and wrap a dataset in its config.
 */
using UnityEngine;
using EFMat;

using TaskPattern;

namespace EFMatCongruency
{
    public class EFMatCongruencyBaseTaskBuilder : EFMatTaskBuilder
    {
        /// <summary>
        /// Null when TaskConfig holds anything other than an EFMatCongruencyTaskConfig, because of
        /// the 'as' cast; the two properties below behave the same way for their own base values.
        /// </summary>
        protected EFMatCongruencyTaskConfig _taskConfig { get => TaskConfig as EFMatCongruencyTaskConfig; }
        protected EFMatCongruencyTaskControllerViewElements _viewElements { get => ViewElements as EFMatCongruencyTaskControllerViewElements; }

        protected EFMatCongruencyDataSource _dataSource { get => DataSource as EFMatCongruencyDataSource; }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            // Starts from the base builder and replaces only its algorithm with the simple
            // sequence one.
            var builder = base.BaseBuilder();
            builder.SetAlgorithm(UseSimpleSequenceAlgorithm());
            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatCongruencyTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new EFMatCongruencyTaskView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new EFMatCongruencyTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new EFMatCongruencyStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new EFMatCongruencyResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatCongruencyResponseView();
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new GeneralTaskTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new GeneralTaskSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new GeneralTaskAccumulator();
        }


        /// <summary>
        /// Returns no dataset by default; a subclass that builds one per data source overrides
        /// this.
        /// </summary>
        protected virtual EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return null;
        }

        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }

        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }

        /// <summary>
        /// The key is ignored here, and every call gets a new configurator.
        /// </summary>
        protected virtual EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new EFMatCongruencyItemConfigurator();
        }

        protected virtual EFMatCongruencyItemConfiguratorConfig ItemConfiguratorConfig(EFMatCongruencyDataset dataset)
        {
            // A fresh config on each call, carrying only the given dataset, which may be null.
            var config = new EFMatCongruencyItemConfiguratorConfig();
            config.dataset = dataset;
            return config;
        }
    }
}
