/*
 * Shared builder for MNRead tasks. Each Use* override supplies the MNRead task, trial, sequence
 * controller, views, responder, loggers and accumulator. BaseBuilder adds the infinite sequence
 * algorithm that MNReadNewTask later reads its trial index from. The typed properties cast the
 * base builder's TaskConfig, ViewElements and DataSource, and each is null when the value is
 * another type. Item configuration is left to subclasses, which call ItemConfiguratorWithKey and
 * ItemConfiguratorConfig themselves.
 */
using Algorithm.VariableSelector;
using RALNOFEN.Utility;
using CoreSequence;
using EFMat;
using EFMatHub;
using JALVOTIA.Core;
using NewMuriHub;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
    public class MNReadNewBaseTaskBuilder : CoreTaskBuilder
    {
        protected MNReadNewTaskConfig _taskConfig { get { return TaskConfig as MNReadNewTaskConfig; } }
        /// <summary>
        /// Null unless ViewElements is a CoreTaskControllerViewElements, and the three view-element
        /// overrides then throw.
        /// </summary>
        protected CoreTaskControllerViewElements _viewElements { get { return ViewElements as CoreTaskControllerViewElements; } }
        protected MNReadDataSource _dataSource { get { return DataSource as MNReadDataSource; } }


        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            // MNReadNewTask casts Algorithm to InfiniteSequenceAlgorithm in EvaluateTrial, so a
            // subclass replacing this algorithm must keep that type.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            return builder;
        }

        protected override GeneralTask UseTask()
        {
            return new MNReadNewTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new MNReadTaskView();
        }

        protected virtual MNReadTaskViewConfig UseTaskViewCOnfig(bool includeProgess = false)
        {
            return new MNReadTaskViewConfig()
            {
                includeProgess = includeProgess,
            };
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.TaskElements;
        }

        protected override GeneralTaskTrial UseTrial()
        {
            return new MNReadTaskTrial();
        }

        protected override GeneralTrialSequenceController UseTrialSequenceController()
        {
            return new MNReadTrialSequenceController();
        }

        protected override GeneralTaskView UseStimulusView()
        {
            // The view is configured with the stimulus set the task config holds at build time.
            var view = new MNReadStimulusView();
            view.SetConfig(new MNReadStimulusViewConfig()
                {
                    stimulusSet = _taskConfig.stimulusSet
                });
            return view;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.TaskElements.StimulusViewElements;
        }

        protected override GeneralTaskResponder UseResponder()
        {
            return new MNReadResponder();
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new MNReadResponseView();
        }

        /// <summary>
        /// timingConfig becomes null when the passed config is absent or is not an
        /// MNReadNewTimingConfig.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return new MNReadResponderConfig()
            {
                timingConfig = timingConfig as MNReadNewTimingConfig,
            };
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.TaskElements.ResponseViewElements;
        }

        protected override ICoreTaskLoggingMeta UseLoggingMeta()
        {
            return _taskConfig.LoggingMeta;
        }

        protected override ICoreTaskLogger UseTaskLogger()
        {
            return new MNReadTaskLogger();
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new MNReadTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new MNReadSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new MNReadAccumulator();
        }

        /// <summary>
        /// Virtual so subclasses choose the dataset key; the base uses "assessment".
        /// </summary>
        protected virtual MNReadDataset UseDataset(MNReadDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }

        /// <summary>
        /// Returning null leaves the item configurator to be set through SetItemConfigurator, as
        /// MNReadNewAssesmentTaskBuilder does.
        /// </summary>
        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }

        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }

        protected virtual MNReadItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new MNReadItemConfigurator();
        }
        
        /// <summary>
        /// Pairs the given dataset with the task config's stimulus set, which must already be set
        /// when this is called.
        /// </summary>
        protected virtual MNReadItemConfiguratorConfig ItemConfiguratorConfig(MNReadDataset dataset)
        {
            return new MNReadItemConfiguratorConfig()
            {
                dataset = dataset,
                stimulusSet = _taskConfig.stimulusSet
            };
        }
    }
}
