/*
 * Supplies the MuriMulti-specific parts for CoreTaskBuilder by overriding its Use hooks. Task,
 * views, trial, responder, loggers and accumulator each come back as a new MuriMulti instance, and
 * view elements come from the controller's TaskElements. Config, view elements and data source are
 * read through as-casts of the base properties, so they are null when the base holds another type.
 * Dataset, item configurator and its config are left null here. A subclass such as the assessment
 * builder supplies them through UseDataset, ItemConfiguratorWithKey and ItemConfiguratorConfig.
 */
using JALVOTIA;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace NewMuriMulti
{
    public class MuriMultiBaseTaskBuilder : CoreTaskBuilder
    {
        /// <summary>
        /// Each access re-casts TaskConfig, so writes through it change the base object itself.
        /// </summary>
        protected MuriMultiTaskConfig _taskConfig => TaskConfig as MuriMultiTaskConfig;
        protected CoreTaskControllerViewElements _viewElements => ViewElements as CoreTaskControllerViewElements;
        protected MuriMultiDataSource _dataSource => DataSource as MuriMultiDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            // Every MuriMulti task gets the infinite sequence algorithm on top of the base setup.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new MuriMultiTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new MuriMultiTaskView();
        }

        protected virtual MuriMultiTaskViewConfig UseTaskViewConfig(bool includeProgess = false)
        {
            // Progress display is off unless the caller asks for it.
            return new MuriMultiTaskViewConfig(){includeProgess = includeProgess};
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.TaskElements;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new MuriMultiTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new MuriMultiStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.TaskElements.StimulusViewElements;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new MuriMultiResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new MuriMultiResponseView();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            // A timing config of any other type becomes null through the as-cast.
            return new MuriMultiResponderConfig() { timingConfig = timingConfig as MuriMultiTimingConfig };
        }

        protected override ITaskResponseViewKeyboardInputConfig UseResponseViewKeyboardInputConfig(ITaskResponseViewKeyboardInputConfig keyboardConfig = null)
        {
            // The same applies to keyboard input: anything that is not a
            // NewGeneralTaskResponseKeyboardInput is passed on as null.
            return new NewGeneralTaskResponseKeyboardInputConfig { keyboardInputObject = keyboardConfig as NewGeneralTaskResponseKeyboardInput };
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.TaskElements.ResponseViewElements;
        }

        protected override ICoreTaskLoggingMeta UseLoggingMeta()
        {
            // Requires a MuriMultiTaskConfig, since _taskConfig is dereferenced.
            return _taskConfig.LoggingMeta;
        }

        protected override ICoreTaskLogger UseTaskLogger()
        {
            return new MuriMultiTaskLogger();
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new MuriMultiTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new MuriMultiSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new MuriMultiAccumulator();
        }

        protected virtual MuriMultiDataset UseDataset(MuriMultiDataSource dataSource)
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
        /// The key is not read here; every call yields a new default configurator.
        /// </summary>
        protected virtual MuriMultiItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new MuriMultiItemConfigurator();
        }

        protected virtual MuriMultiItemConfiguratorConfig ItemConfiguratorConfig(MuriMultiDataset dataset)
        {
            // Reads stimulusSet from the task config, so that field must be set before this runs.
            return new MuriMultiItemConfiguratorConfig { dataset = dataset, stimulusSet = _taskConfig.stimulusSet };
        }
    }
}
