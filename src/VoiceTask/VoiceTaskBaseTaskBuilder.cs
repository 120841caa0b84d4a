/*
 * Assembles the plain voice task. BuildTask points the config at the data source's assessment
 * dataset, installs the item configurator and the algorithm, then builds with BuilderConfig. The
 * Use* overrides hand the base builder the concrete voice views, responder, trial, loggers and
 * accumulator. The three private accessors convert the untyped base properties with as, so each is
 * null when the assigned object has another type. TaskConfig, DataSource, ViewElements and
 * BuilderConfig must be set before BuildTask runs.
 */
using Stimuli;
using RALNOFEN.Scripting;
using TaskPattern;
using TaskPattern.Algorithm.AdaptiveScan;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;

namespace VoiceTask
{
    public class VoiceTaskBaseTaskBuilder : BaseTaskBuilder
    {
        private VoiceTaskConfig taskConfig => TaskConfig as VoiceTaskConfig;

        private VoiceTaskControllerViewElements viewElements =>
            ViewElements as VoiceTaskControllerViewElements;

        private VoiceTaskDataSource dataSource => DataSource as VoiceTaskDataSource;

        public override ITask BuildTask()
        {
            var builder = BaseBuilder();
            // The dataset must be stored before the next line runs, because
            // UseTaskItemConfiguratorConfig receives it and the item configurator pulls every
            // trial from it.
            taskConfig.Dataset = dataSource.DatasetWithKey("assessment");
            builder.SetItemConfigurator(UseItemConfigurator());
            builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(taskConfig.Dataset));
            // Algorithm
            builder.SetAlgorithm(taskConfig.GetAlgorithm() as ITaskAlgorithm );
            // Only the adaptive scan algorithm gets an extra algorithm config; any other algorithm
            // is built without one.
            if (taskConfig.Algorithm is AdaptiveScanAlgorithmGtp)
            {
                builder.SetAlgorithmConfig(new AdaptiveScanAlgorithmGtpConfig(0.5));
            }

            return builder.Build(BuilderConfig);
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return viewElements.TaskViewElements.StimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return viewElements.TaskViewElements.ResponseViewElements;
        }
        protected override GeneralTask UseTask()
        {
            return new VoiceTask();
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new VoiceTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new VoiceTaskStimulusView();
        }
        protected override GeneralTaskResponder UseResponder()
        {
            return new VoiceTaskResponder();
        }
        
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            // UseTimeOut comes from the task config, and a timing config that is not a
            // GeneralTaskTimingConfig becomes null.
            return new VoiceTaskResponderConfig()
            {
                UseTimeOut = taskConfig.UseTimeOut,
                timingConfig = (timingConfig as GeneralTaskTimingConfig)
            };
        }
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new VoiceTaskResponseView(new VoiceTaskResponseViewConfig(
                (VoiceTaskTimingConfig)taskConfig.TimingConfig,
                taskConfig.AssessmentInfo));
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            // BuilderConfig must be a VoiceTaskBuilderConfig, which supplies the stage, assessment
            // and script context to both loggers.
            var options = BuilderConfig.CastToConcreteType<VoiceTaskBuilderConfig>();
            return new VoiceTaskTrialLogger(options.StageInfo, options.AssessmentInfo, options.ScriptContext, taskConfig);
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            var options = BuilderConfig.CastToConcreteType<VoiceTaskBuilderConfig>();
            return new VoiceTaskSummaryLogger(options.StageInfo, options.AssessmentInfo, options.ScriptContext);
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new VoiceTaskAccumulator();
        }

        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return new VoiceTaskItemConfigurator();
        }
        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null)
        {
            var config = TaskConfig.CastToConcreteType<VoiceTaskConfig>();
            // Pairs the timing config and the dataset with the assessment's stimulus collection,
            // which the item configurator turns into an audio renderer.
            return new VoiceTaskItemConfiguratorConfig(config.TimingConfig as VoiceTaskTimingConfig
                , dataset as VoiceTaskDataset 
                , config.AssessmentInfo.StimulusCollection);
        }
    }
}
