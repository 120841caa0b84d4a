/*
 * Supplies the parts every LanneVo phase builder shares: task, views, trial, responder, loggers,
 * accumulator and an infinite-sequence algorithm. The typed accessors read the TaskConfig,
 * ViewElements and DataSource that the provider assigns before building. The dataset and
 * item-configurator hooks return null here. A phase subclass overrides them and wires its item
 * configurator in its own BaseBuilder.
 */
using UnityEngine;
using CoreTP;
using TaskPattern;
using JALVOTIA.Core;
using IData;

namespace NewLanneVo
{
    /// <summary>
    /// Shared wiring for LanneVo phases; subclasses choose the dataset, task and tutorial pieces.
    /// </summary>
    public class LanneVoBaseTaskBuilder : CoreTaskBuilder
    {
        /// <summary>
        /// Each accessor is an `as` cast, so it yields null when the assigned object is of another
        /// type.
        /// </summary>
        protected LanneVoTaskConfig _taskConfig => TaskConfig as LanneVoTaskConfig;
        protected CoreTaskControllerViewElements _viewElements => ViewElements as CoreTaskControllerViewElements;
        protected LanneVoDataSource _dataSource => DataSource as LanneVoDataSource;

        protected override CoreGeneralTaskBuilder BaseBuilder()
        {
            CoreGeneralTaskBuilder builder = base.BaseBuilder();
            // Every phase starts with the infinite-sequence algorithm. A subclass that calls
            // base.BaseBuilder first can then add its own algorithm config, as the practice
            // builder does.
            builder.SetAlgorithm(UseInfiniteSequenceAlgorithm());
            return builder;;
        }

		protected override GeneralTask UseTask()
		{
			return new LanneVoTask();
		}

		protected override GeneralTaskView UseTaskView()
		{
			return new LanneVoTaskView();
		}

        /// <summary>
        /// Progress is off unless a caller passes true. The practice builder uses the default.
        /// </summary>
        protected virtual LanneVoTaskViewConfig UseTaskViewConfig(bool includeProgess=false)
        {
            return new LanneVoTaskViewConfig()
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
			LanneVoTaskTrial trial = new LanneVoTaskTrial();
			// Each trial gets the compressed config held by the shared task config.
			trial.SetCompressedConfig(_taskConfig.CompressedConfig);
			return trial;
		}


		protected override GeneralTaskView UseStimulusView()
		{
            return new LanneVoStimulusView();
		}

		protected override ITaskViewElements UseStimulusViewElements()
		{
			return _viewElements.TaskElements.StimulusViewElements;
		}

        protected override GeneralTaskResponder UseResponder()
		{
            return new LanneVoResponder();
		}

		protected override GeneralTaskResponseView UseResponseView()
		{
            return new LanneVoResponseView();
		}

        /// <summary>
        /// timingConfig must be a LanneVoTimingConfig, or the responder gets a null timing config.
        /// </summary>
        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig=null)
        {
            LanneVoResponderConfig config = new LanneVoResponderConfig()
            {
                timingConfig = timingConfig as LanneVoTimingConfig,
            };
            return config;
        }

		protected override ITaskViewElements UseResponseViewElements()
		{
			return _viewElements.TaskElements.ResponseViewElements;
		}

        protected override ITaskResponseViewKeyboardInputConfig UseResponseViewKeyboardInputConfig(ITaskResponseViewKeyboardInputConfig keyboardConfig=null)
        {
            // If keyboardConfig is not a NewGeneralTaskResponseKeyboardInput, keyboardInputObject
            // is left null.
            NewGeneralTaskResponseKeyboardInputConfig config = new NewGeneralTaskResponseKeyboardInputConfig()
            {
                keyboardInputObject = keyboardConfig as NewGeneralTaskResponseKeyboardInput,
            };
            return config;
        }

        protected override ICoreTaskLoggingMeta UseLoggingMeta()
        {
            return _taskConfig.LoggingMeta;
        }

        protected override ICoreTaskLogger UseTaskLogger()
        {
            return new LanneVoTaskLogger();
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            return new LanneVoTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            return new LanneVoSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            return new LanneVoAccumulator();
        }

        /// <summary>
        /// Null means no dataset. Phase builders override this with a keyed lookup.
        /// </summary>
        protected virtual LanneVoDataset UseDataset(LanneVoDataSource dataSource)
        {
            return null;
        }
        /// <summary>
        /// No item configurator is given through this hook. Subclasses set one on the builder with
        /// ItemConfiguratorWithKey and ItemConfiguratorConfig.
        /// </summary>
        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }
        
        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }

        /// <summary>
        /// The key is ignored here, so every call returns a new plain configurator.
        /// </summary>
        protected virtual LanneVoItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            return new LanneVoItemConfigurator();
        }

        protected virtual LanneVoItemConfiguratorConfig ItemConfiguratorConfig(LanneVoDataset dataset)
        {
            // Pairs the given dataset with the stimulus set already stored in the task config, so
            // stimulusSet must be assigned before this is called.
            LanneVoItemConfiguratorConfig config = new LanneVoItemConfiguratorConfig()
            {
                dataset = dataset,
                stimulusSet = _taskConfig.stimulusSet,
            };
            return config;
        }
    }
}
