/*
 * Wires the Back2 tasks onto CoreTaskBuilder. The base builder supplies the Back2 task, views,
 * trial, sequence controller, loggers and accumulator. It feeds the item configurator the dataset,
 * stimulus set and timing already stored on the config, without writing the dataset itself. The
 * assessment, practice and remedial builders change only the task class and the tutorial key, and
 * any tutorial shows only when enableTutorial is set.
 */
using CoreSequence;
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewBack2
{
    /// <summary>
    /// Shared wiring of the Back2 builders: views, trial sequence, loggers, and the item
    /// configurator over the dataset the provider put on the config.
    /// </summary>
    public class Back2BaseTaskBuilder : CoreTaskBuilder
    {
        /// <summary>
        /// Cast with "as": a config or view elements object of another type gives null, and the
        /// first member access on it throws.
        /// </summary>
        protected Back2TaskConfig _taskConfig => TaskConfig as Back2TaskConfig;
        protected Back2TaskControllerViewElements _viewElements => ViewElements as Back2TaskControllerViewElements;

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            builder.SetTaskConfig(_taskConfig);
            builder.SetItemConfigurator(new Back2ItemConfigurator());
            // dataset and stimulusSet are taken as they stand on the config, so they have to be
            // set before the task is built; timingConfig is null when the timing is not a
            // Back2TimingConfig.
            builder.SetItemConfiguratorConfig(new Back2ItemConfiguratorConfig
            {
                dataset = _taskConfig.dataset,
                stimulusSet = _taskConfig.stimulusSet,
                timingConfig = _taskConfig.TimingConfig as Back2TimingConfig
            });
            // Every block gets a fresh Back2TaskViewConfig with its default values.
            builder.SetTaskViewConfig(new Back2TaskViewConfig());
            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new Back2Task();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new Back2TaskView();
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.TaskElements;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new Back2TaskTrial();
        }

        protected override GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new Back2TrialSequenceController();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new Back2StimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.TaskElements.StimulusViewElements;
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new Back2ResponseView();
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.TaskElements.ResponseViewElements;
        }

        protected override ICoreTaskLoggingMeta UseLoggingMeta()
        {
            return _taskConfig.LoggingMeta;
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new Back2TrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new Back2SummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new Back2Accumulator();
        }

        /// <summary>
        /// With the tutorial on, the tutorial screen of this key is shown before the block.
        /// </summary>
        protected ICoreTaskTrosConfig TutorialConfig(string key)
        {
            // Each call makes a new config holding just the one key; TutorialConfig("practice")
            // gives tutorialKeys { "practice" }.
            MuriTutorialsTrosConfig config = new MuriTutorialsTrosConfig();
            config.tutorialKeys = new string[] { key };
            return config;
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            // With enableTutorial off, no tros is created, so none of the tutorial screens is set
            // up for the block, whatever key the subclass names.
            return _taskConfig.enableTutorial ? new MuriTutorialTros() : null;
        }
    }

    /// <summary>
    /// The assessment block.
    /// </summary>
    public class Back2AssessmentTaskBuilder : Back2BaseTaskBuilder
    {
        /// <summary>
        /// The assessment keeps the base Back2Task and only names the "task" tutorial.
        /// </summary>
        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return TutorialConfig("task");
        }
    }

    /// <summary>
    /// The practice block; a wrong or missed answer sends the run to the remedial block.
    /// </summary>
    public class Back2PracticeTaskBuilder : Back2BaseTaskBuilder
    {
        /// <summary>
        /// Practice and remedial share every part of the base setup, including the dataset on the
        /// config, and differ from the assessment only in task class and tutorial key.
        /// </summary>
        protected override GeneralTask UseTask()
        {
            return new Back2PracticeTask();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return TutorialConfig("practice");
        }
    }

    /// <summary>
    /// The remedial block, run only after a failed practice.
    /// </summary>
    public class Back2RemedialTaskBuilder : Back2BaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new Back2RemedialTask();
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return TutorialConfig("remedial");
        }
    }
}
