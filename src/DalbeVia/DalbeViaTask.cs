using CoreSequence;
using EFMat;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDalbeVia
{
	/// <summary>
	/// Runs the flanker trials: before each trial the item configurator takes the next dataset item,
	/// and each answer (the button from the response step) is scored by the dataset's evaluator.
	/// </summary>
	public class DalbeViaTask : CoreTask
	{
		protected DalbeViaItemConfigurator _itemConfigurator => ItemConfigurator as DalbeViaItemConfigurator;
		protected DalbeViaTaskConfig _taskConfig => Config as DalbeViaTaskConfig;
		protected const string LogName = "NewDalbeVia";

		/// <summary>
		/// Returns null, which ends the task, once the dataset has no trial left.
		/// </summary>
		protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
		{
			_itemConfigurator.Update(new GeneralTaskItemConfiguratorParams() {
				trialIndex = SequenceIndex(algorithmValue),
				trialOutput = TrialOutput,
				trialResult = TrialResult,
			});
			if (!_itemConfigurator.HasItemConfig) return null;

			var trial = currentTrial as DalbeViaTaskTrial;
			trial.TrialNumber++;
			currentTrial.Configure(new DalbeViaTaskTrialConfig() {
				TimingConfig = _taskConfig.TimingConfig as DalbeViaTimingConfig,
				CorrectResponse = _itemConfigurator.TrialConfig.correct,
				CorrectTimeOut = false
			});
			currentTrial.StimulusView()?.SetConfig(new DalbeViaStimulusViewConfig() {
				itemConfig = _itemConfigurator.StimConfig,
				timingConfig = _taskConfig.TimingConfig as DalbeViaTimingConfig,
				stimulusVerticalOffset = _taskConfig.stimulusVerticalOffset
			});
			currentTrial.ResponseView()?.SetConfig(new DalbeViaResponseViewConfig() {
				itemConfig = _itemConfigurator.ResponseConfig,
				timingConfig = _taskConfig.TimingConfig as DalbeViaTimingConfig,
				keyboardInputConfig = _taskConfig.KeyboardConfig,
				feedbackSettings = _taskConfig.FeedbackSettings,
				enabledButtonAlpha = (float)_taskConfig.enabledResponseButtonOpacity,
				disabledButtonAlpha = (float)_taskConfig.disabledResponseButtonOpacity
			});
			return currentTrial;
		}

		private int SequenceIndex(ITaskAlgorithmValue algorithmValue)
		{
			if (algorithmValue is SimpleSequenceAlgorithmValue simple) return simple.SequenceIndex;
			if (algorithmValue is InfiniteSequenceAlgorithmValue infinite) return infinite.SequenceIndex;
			return -1;
		}

		/// <summary>
		/// A timed-out trial is logged with response 0 and scored as a selection of 0.
		/// </summary>
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var sequenceOutput = SequenceOutput(trialOutput) as SimpleResponseTrialSequenceOutput<int>;
			ResponseStepResult<int> response = sequenceOutput.Response;
			int selected = response.TimedOut ? 0 : response.Value;
			return new DalbeViaTaskTrialResult() {
				trialNumber = (trial as DalbeViaTaskTrial).TrialNumber,
				response = selected,
				timedOut = response.TimedOut,
				isCorrect = _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selected),
				responseStartTime = response.StartTime,
				responseTime = response.ResponseTime
			};
		}

		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
		{
			var result = trialResult as DalbeViaTaskTrialResult;
			return new DalbeViaFeedbackProperties() {
				isCorrect = result.isCorrect,
				isTimeout = result.timedOut,
				timingConfig = _taskConfig.TimingConfig as DalbeViaTimingConfig
			};
		}

		/// <summary>
		/// Trial and summary logs share the task's start time and the log name "NewDalbeVia".
		/// </summary>
		protected override void SetupLoggers()
		{
			var trialLogger = TrialLogger as EFMatTrialLogger;
			var summaryLogger = TaskSummaryLogger as EFMatSummaryLogger;
			trialLogger.startTime = OldEFMatPresentationTime;
			trialLogger.logName = LogName;
			summaryLogger.startTime = OldEFMatPresentationTime;
			summaryLogger.logName = LogName;
			var meta = _taskConfig.LoggingMeta as PartLoggingMeta;
			if (meta == null) return;
			trialLogger.serializedStageInfo = meta.serializedBatteryStageInfo;
			trialLogger.serializedScriptContext = meta.serializedScriptingContext;
			trialLogger.includeFeedbackTimeInReactionTime = meta.includeFeedbackTimeInReactionTime;
			summaryLogger.serializedStageInfo = meta.serializedBatteryStageInfo;
			summaryLogger.serializedScriptContext = meta.serializedScriptingContext;
		}

		/// <summary>
		/// The logger reads the trial from the configurator, which still holds the one just answered.
		/// </summary>
		protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
		{
			((DalbeViaTrialLogger)TrialLogger).SetConfigurator(_itemConfigurator);
			((DalbeViaTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
		}

		protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			((DalbeViaAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
		}

		/// <summary>
		/// A task that ran no trial has no accumulator output, so no summary is written for it.
		/// </summary>
		protected override void FinalizeLoggers()
		{
			((DalbeViaTrialLogger)TrialLogger).EndTrialLogger();
			ITaskAccumulatorOutput output = ((DalbeViaAccumulator)TaskAccumulator).Output();
			if (output == null) return;
			((DalbeViaSummaryLogger)TaskSummaryLogger).Finalize(output);
		}
	}
}
