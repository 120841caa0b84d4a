/*
 * Assembles one runnable direction task by plugging direction-specific parts into the shared base
 * builder. BuildTask picks a dataset from the data source and stores it on the task config. It
 * then registers the item configurator, its config and the algorithm, and builds. The Use*
 * overrides are factory hooks the base builder calls to get a fresh task, trial, views, responder,
 * loggers and accumulator. Several of them read TaskConfig or BuilderConfig, so both must be
 * assigned before BuildTask runs.
 */
using RALNOFEN.Analytics;
using RALNOFEN.AppFramework;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using RALNOFEN.MainGame.Data;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Study;
using RALNOFEN.Utility;
using EFMat;
using LightJson;
using TaskPattern;
using TaskPattern.Algorithm.AdaptiveScan;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;

namespace DirectionTask
{
    public class DirectionTaskBaseTaskBuilder : BaseTaskBuilder
    {
        /// <summary>
        /// These typed views use 'as', so an assigned object of another type yields null, and the
        /// first member access then throws NullReferenceException.
        /// </summary>
        private DirectionTaskConfig taskConfig
        {
            get { return TaskConfig as DirectionTaskConfig; }
        }

        private DirectionTaskControllerViewElements viewElements
        {
            get { return ViewElements as DirectionTaskControllerViewElements; }
        }

        private DirectionTaskDataset.DirectionTaskDataSource dataSource
        {
            get { return DataSource as DirectionTaskDataset.DirectionTaskDataSource; }
        }

        public override ITask BuildTask()
        {
            var builder = BaseBuilder();
            
            //Sets the task dataset
            if (taskConfig.TaskOnly)
                taskConfig.Dataset = dataSource.DatasetWithKey("taskOnly");
            else
                taskConfig.Dataset = dataSource.DatasetWithKey("assessment");

            // Dataset must already be set here, because the item configurator config on the next
            // line reads taskConfig.Dataset. A TaskOnly config draws the "taskOnly" dataset and
            // any other config draws the "assessment" one.
            builder.SetItemConfigurator(UseItemConfigurator());
            builder.SetItemConfiguratorConfig(UseTaskItemConfiguratorConfig(taskConfig.Dataset));
            // The 'as' cast leaves the algorithm null when taskConfig.Algorithm does not implement
            // ITaskAlgorithm.
            builder.SetAlgorithm(taskConfig.Algorithm as ITaskAlgorithm);

            // Only the adaptive scan algorithm gets an explicit algorithm config here; other
            // algorithms are built without one.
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
            return new DirectionTask();
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new DirectionTaskTrial();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new DirectionTaskStimulusView();
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new DirectionTaskResponder();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            // UseTimeOut is copied from the task config; timingConfig stays null when the caller
            // omits it or passes a type other than GeneralTaskTimingConfig.
            var config = GtpHelper.CastToConcreteType<DirectionTaskConfig>(TaskConfig);
            return new DirectionTaskResponderConfig()
            {
                UseTimeOut = config.UseTimeOut,
                timingConfig = timingConfig as GeneralTaskTimingConfig
            };
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            var config = GtpHelper.CastToConcreteType<DirectionTaskConfig>(TaskConfig);
            // TimingConfig is cast directly, so a non-null timing config of another type throws
            // InvalidCastException instead of passing null.
            return new DirectionTaskResponseView(new DirectionTaskResponseViewConfig(config.InputMode, config.DirectionMode, (DirectionTaskTimingConfig)config.TimingConfig, config.AssessmentInfo));
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            var builderConfig = GtpHelper.CastToConcreteType<DirectionTaskBuilderConfig>(BuilderConfig);
            // Both loggers read stage info, assessment info and script context from the builder
            // config, so BuilderConfig must be a DirectionTaskBuilderConfig. The trial logger also
            // gets the task config so it can read timing values for each trial.
            return new DirectionTaskTrialLogger( builderConfig.StageInfo, builderConfig.AssessmentInfo, builderConfig.ScriptContext, taskConfig);
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            var builderConfig = GtpHelper.CastToConcreteType<DirectionTaskBuilderConfig>(BuilderConfig);

            return new DirectionTaskSummaryLogger(builderConfig.StageInfo, builderConfig.AssessmentInfo, builderConfig.ScriptContext);
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new DirectionTaskAccumulator();
        }

        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return new DirectionTaskItemConfigurator();
        }
        

        /// <summary>
        /// Unlike UseResponseView, these casts use 'as', so a mismatched timing config or dataset
        /// arrives as null instead of throwing. The stimulus collection is read from
        /// AssessmentInfo, which must be non-null.
        /// </summary>
        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig(ITaskDataset dataset = null)
        {
            var config = GtpHelper.CastToConcreteType<DirectionTaskConfig>(TaskConfig);
            return new DirectionTaskItemConfiguratorConfig(config.TimingConfig as DirectionTaskTimingConfig,
                                                   dataset as DirectionTaskDataset.DirectionTaskDataset,
                                                   config.IsAudioStimulus,
                                                   config.IsImageStimulus,
                                                   config.AssessmentInfo.StimulusCollection,
                                                   config.StimulusDirection
                                                   );
        }

    }
}
