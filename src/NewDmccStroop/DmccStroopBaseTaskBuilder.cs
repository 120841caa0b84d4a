/*
 * Builds the Stroop task by filling a CoreGeneralTaskBuilder. BaseBuilder sets the algorithm and
 * writes the data source, dataset and stimulus set into the task config. It then passes that
 * config on, along with an item configurator config built from the same values. The Use methods
 * supply the Stroop task, views, responder, trial and loggers, and the view elements come from the
 * controller's TaskElements. Subclasses can change the dataset through UseDataset and the tutorial
 * screen through TutorialConfig.
 */
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// Shared wiring of the Stroop builders: views, responder, loggers, and the item configurator
    /// over the dataset that each subclass picks in UseDataset.
    /// </summary>
    public class DmccStroopBaseTaskBuilder : CoreTaskBuilder
    {
        protected DmccStroopTaskConfig _taskConfig => TaskConfig as DmccStroopTaskConfig;
        protected DmccStroopTaskControllerViewElements _viewElements => ViewElements as DmccStroopTaskControllerViewElements;
        protected DmccStroopDataSource _dataSource => DataSource as DmccStroopDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // The task reads each trial's index as an infinite sequence value and ends when the
            // dataset runs out.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());

            // The config has to be filled before SetTaskConfig and before the item configurator
            // config, because that config reads the dataset and stimulus set back from it.
            _taskConfig.dataSource = _dataSource;
            // UseDataset runs inside BaseBuilder, so an override in a subclass already sees
            // _dataSource and _taskConfig.
            _taskConfig.dataset = UseDataset(_dataSource);
            _taskConfig.stimulusSet = _viewElements.stimulusSet;
            builder.SetTaskConfig(_taskConfig);

            builder.SetItemConfigurator(new DmccStroopItemConfigurator());
            // The item configurator shares the very dataset and stimulus set objects that the task
            // config holds.
            builder.SetItemConfiguratorConfig(new DmccStroopItemConfiguratorConfig
            {
                dataset = _taskConfig.dataset,
                stimulusSet = _taskConfig.stimulusSet
            });
            builder.SetTaskViewConfig(new DmccStroopTaskViewConfig());
            return builder;
        }

        protected virtual DmccStroopDataset UseDataset(DmccStroopDataSource dataSource)
        {
            // Looks the dataset up in the data source using the config's datasetId as the key.
            return dataSource.DatasetWithKey(_taskConfig.datasetId);
        }

        protected override GeneralTask UseTask()
        {
            return new DmccStroopTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new DmccStroopTaskView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            // The task, stimulus and response elements all come from the same TaskElements object
            // of the controller's view elements.
            return _viewElements.TaskElements;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new DmccStroopTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new DmccStroopStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.TaskElements.StimulusViewElements;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new DmccStroopResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new DmccStroopResponseView();
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.TaskElements.ResponseViewElements;
        }

        protected override ICoreTaskLoggingMeta UseLoggingMeta()
        {
            // The logging meta is whatever the task config carries, and the builder adds none of
            // its own.
            return _taskConfig.LoggingMeta;
        }

        protected override ICoreTaskLogger UseTaskLogger()
        {
            return new DmccStroopTaskLogger();
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new DmccStroopTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new DmccStroopSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new DmccStroopAccumulator();
        }

        /// <summary>
        /// With the tutorial on, the tutorial screen of this key is shown before the block.
        /// </summary>
        protected ICoreTaskTrosConfig TutorialConfig(string key)
        {
            // Each call returns a new config that holds the single given key.
            MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
            config.tutorialKeys = new string[] { key };
            return config;
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            // When enableTutorial is false this returns null, so no tutorial tros is built for the
            // block.
            return _taskConfig.enableTutorial ? new MuriTutorialTros() : null;
        }
    }
}
