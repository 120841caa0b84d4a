/*
 * Supplies the parts that every VelveTor task is assembled from: the task, views, responder,
 * loggers, accumulator and trial sequence controller, each returned by its own Use method.
 * BaseBuilder starts from the core builder and sets an infinite-sequence algorithm, which a
 * subclass may pair with its own algorithm config. The dataset, the item configurator and its
 * config are left null here. The assessment builder fills the task config and sets the
 * configurator directly rather than through UseItemConfigurator.
 */
using UnityEngine;

using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	/// <summary>
	/// Shared VelveTor builder. Subclasses choose the dataset, the task type and the tutorial keys.
	/// </summary>
	public class VelveTorBaseTaskBuilder : CoreTaskBuilder
	{

		/// <summary>
		/// These casts give null when the base builder holds another type, and the methods below
		/// then throw when they read members through them.
		/// </summary>
		protected VelveTorTaskConfig  _taskConfig { get { return this.TaskConfig as VelveTorTaskConfig; } }
		protected CoreTaskControllerViewElements _viewElements { get { return this.ViewElements as CoreTaskControllerViewElements; } }
		protected VelveTorDataSource _dataSource { get { return this.DataSource as VelveTorDataSource; } }

		protected override CoreGeneralTaskBuilder BaseBuilder ()
		{
			CoreGeneralTaskBuilder builder = base.BaseBuilder ();

			builder.SetAlgorithm (UseInfiniteSequenceAlgorithm ());

			return builder;
		}

		protected override GeneralTask UseTask ()
		{
			return new VelveTorTask ();
		}
		protected override GeneralTaskView UseTaskView()
		{
			return new VelveTorTaskView ();
		}
		/// <summary>
		/// Progress is off unless a caller passes true. The practice builder calls this with no
		/// argument.
		/// </summary>
		protected virtual VelveTorTaskViewConfig UseTaskViewConfig(bool includeProgess = false)
		{
			return new VelveTorTaskViewConfig() { includeProgess = includeProgess };
		}
		protected override ITaskViewElements UseTaskViewElements()
		{
			return _viewElements.TaskElements;
		}
		protected override GeneralTaskTrial UseTrial()
		{
			VelveTorTaskTrial trial = new VelveTorTaskTrial ();
			trial.SetCompressedConfig (_taskConfig.CompressedConfig);

			return trial;
		}
		/// <summary>
		/// The squared views answer through sequences, so each trial runs as the task's two.
		/// </summary>
		protected override CoreSequence.GeneralTrialSequenceController UseTrialSequenceController()
		{
			return new VelveTorTrialSequenceController();
		}
		protected override GeneralTaskView UseStimulusView()
		{
			return new VelveTorStimulusView ();
		}
		/// <summary>
		/// keyboardInputObject stays null when the passed config is not a
		/// NewGeneralTaskResponseKeyboardInput, including when no config is passed.
		/// </summary>
		protected override ITaskResponseViewKeyboardInputConfig UseResponseViewKeyboardInputConfig(ITaskResponseViewKeyboardInputConfig keyboardConfig = null)
		{
			return new NewGeneralTaskResponseKeyboardInputConfig()
			{
				keyboardInputObject = keyboardConfig as NewGeneralTaskResponseKeyboardInput
			};
		}
		/// <summary>
		/// The stimulus and response views each take one of the two element sets held inside the
		/// task elements.
		/// </summary>
		protected override ITaskViewElements UseStimulusViewElements ()
		{
			return _viewElements.TaskElements.StimulusViewElements;
		}
		protected override GeneralTaskResponder UseResponder ()
		{
			return new VelveTorResponder ();
		}
		protected override GeneralTaskResponseView UseResponseView ()
		{
			return new VelveTorResponseView();
		}
		protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
		{
			// timingConfig is null unless the passed config is a VelveTorTimingConfig.
			return new VelveTorResponderConfig ()
			{
				timingConfig = timingConfig as VelveTorTimingConfig
			};
		}
		protected override ITaskViewElements UseResponseViewElements ()
		{
			return _viewElements.TaskElements.ResponseViewElements;
		}
		protected override ICoreTaskLoggingMeta UseLoggingMeta ()
		{
			return _taskConfig.LoggingMeta;
		}
		protected override ICoreTaskLogger UseTaskLogger ()
		{
			return new VelveTorTaskLogger ();
		}
		/// <summary>
		/// The loggers carry the run's stage and script context; the summary goes to the battery
		/// log under "NewVelveTor" (the trial logger names its own log).
		/// </summary>
		protected override GeneralTaskTrialLogger UseTrialLogger ()
		{
			// meta is null when LoggingMeta is not a PartLoggingMeta, and then both serialized
			// fields are null.
			var meta = _taskConfig.LoggingMeta as PartLoggingMeta;
			return new VelveTorTrialLogger ()
			{
				serializedStageInfo = meta?.serializedBatteryStageInfo,
				serializedScriptContext = meta?.serializedScriptingContext
			};
		}
		protected override GeneralTaskSummaryLogger UseSummaryLogger ()
		{
			var meta = _taskConfig.LoggingMeta as PartLoggingMeta;
			return new VelveTorSummaryLogger ()
			{
				logName = "NewVelveTor",
				serializedStageInfo = meta?.serializedBatteryStageInfo,
				serializedScriptContext = meta?.serializedScriptingContext
			};
		}
		protected override GeneralTaskAccumulator UseAccumulator ()
		{
			return new VelveTorAccumulator ();
		}
		/// <summary>
		/// This returns null here, and subclasses return the dataset for their block.
		/// </summary>
		protected virtual VelveTorDataset UseDataset(VelveTorDataSource dataSource)
		{
			return null;
		}
		/// <summary>
		/// Both of these return null. The assessment builder sets the configurator and its config
		/// on the core builder itself.
		/// </summary>
		protected override ITaskItemConfigurator UseItemConfigurator ()
		{
			return null;
		}
		protected override TaskPattern.ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig ()
		{
			return null;
		}
		protected virtual VelveTorItemConfigurator ItemConfiguratorWithKey (string stimTypeKey)
		{
			return new VelveTorItemConfigurator();
		}
		/// <summary>
		/// This reads _taskConfig.stimulusSet, so it must be called after that field is set.
		/// </summary>
		protected virtual VelveTorItemConfiguratorConfig ItemConfiguratorConfig (VelveTorDataset dataset)
		{
			return new VelveTorItemConfiguratorConfig()
			{
				dataset = dataset,
				stimulusSet = _taskConfig.stimulusSet
			};
		}
	}
}
