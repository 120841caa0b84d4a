/*
 * Runs the comparison task on the general task pattern. Before each trial it lets the view
 * prepare, then NextTrial moves the item configurator to the algorithm's sequence index and pushes
 * fresh view configs. EvaluateTrial scores the tap against whichever number of the current pair is
 * larger, and the feedback step adds progress through the dataset. Logging casts the loggers and
 * accumulator to the EFMat types, so those must be what the pattern supplies.
 */
using System;
using UnityEngine;
using TaskPattern;
using EFMat;
using RALNOFEN.Utility;
using Random = UnityEngine.Random;

namespace EFMatComparison
{
	public class EFMatComparisonTask : GeneralTask
	{
		protected EFMatComparisonItemConfigurator _itemConfigurator { get { return ItemConfigurator as EFMatComparisonItemConfigurator; } }
		protected EFMatComparisonTaskConfig _taskConfig { get { return Config as EFMatComparisonTaskConfig; } }

		protected override void DoPretrial(ITaskTrial trial)
		{
			// Only views that implement the trial lifecycle get TrialWillRun; PretrialDone is
			// called either way.
			if (TaskViewPresenter?.TaskView is ITrialLifecycleDelegate)
			{
				var view = TaskViewPresenter.TaskView as ITrialLifecycleDelegate;
				view.TrialWillRun(trial);
			}

			PretrialDone(trial);
		}

		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
			var responseOutput = ResponseOutput(trialOutput);
			var responderOutput = ResponderOutput(trialOutput) as EFMatComparisonResponderOutput;

			var currentTrial = _itemConfigurator.Trial();

			var pair = currentTrial.numberPair;

			// Index 0 means Number1 is correct; equal values make index 1 correct.
			var correctIndex = (pair.Number1Value > pair.Number2Value) ? 0 : 1;

			var result = new GeneralTaskTrialResult
			{
				isCorrect = correctIndex == responseOutput.SelectedInt,
				timedOut = responderOutput.timedOut,
			};

			return result;
		}

		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
		{
			var videoOutput = ResponseOutput(trialOutput);
			var videoResult = trialResult as GeneralTaskTrialResult;

			var properties = new EFMatComparisonFeedbackProperties();
			properties.selectedIndex = videoOutput.SelectedInt;
			properties.isCorrect = videoResult.isCorrect;
			properties.isPractice = false;
			properties.timedOut = videoResult.timedOut;

			properties.progress = Progress();

			return properties;
		}

		protected virtual float Progress()
		{
			var currentSequenceIndex = ((Algorithm as SimpleSequenceAlgorithm).GetValue() as SimpleSequenceAlgorithmValue).SequenceIndex;
			// SequenceIndex is zero-based, so adding one gives the trials completed: index 4 of a
			// 10-item dataset gives 0.5, and the last of 10 gives 1.
			var progress = (currentSequenceIndex + 1) / (float)_taskConfig.dataset.Count;

			return progress;
		}

		protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
		{
			var value = algorithmValue as SimpleSequenceAlgorithmValue;

			// trialIndex must be set before UpdateConfiguration, which reads it to pick the trial.
			_itemConfigurator.trialIndex = value.SequenceIndex;
			_itemConfigurator.UpdateConfiguration();

			// The same trial object is reused, with new configs for its stimulus and response
			// views.
			currentTrial.Stimulus.Presenter.TaskView.SetConfig(NextStimulusViewConfig());
			currentTrial.Response.Responder.TaskView.SetConfig(NextResponseViewConfig());

			return currentTrial;
		}

		protected virtual EFMatComparisonStimulusViewConfig NextStimulusViewConfig()
		{
			var config = new EFMatComparisonStimulusViewConfig();
			config.trialTimeoutTime = _taskConfig.trialTimeoutTime;

			return config;
		}

		protected virtual EFMatComparisonResponseViewConfig NextResponseViewConfig()
		{
			var config = new EFMatComparisonResponseViewConfig();
			config.useSubmit = _taskConfig.useSubmit;

			return config;
		}

		protected override void SetupLoggers()
		{
			((EFMatTrialLogger)TrialLogger).startTime = Epoch.Time;
			((EFMatTrialLogger)TrialLogger).logName = "Comparison";

			((EFMatSummaryLogger)TaskSummaryLogger).startTime = Epoch.Time;
			((EFMatSummaryLogger)TaskSummaryLogger).logName = "Comparison";

			// Without logging meta the loggers keep only their start time and name; stage info and
			// script context stay unset.
			var loggingMeta = (_taskConfig as IEFMatHasLoggingMeta)?.LoggingMeta;

			if (loggingMeta == null)
			{
				return;
			}

			((EFMatTrialLogger)TrialLogger).serializedStageInfo = loggingMeta.serializedBatteryStageInfo;
			((EFMatSummaryLogger)TaskSummaryLogger).serializedScriptContext = loggingMeta.serializedScriptingContext;
		}

		protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
		{
			((EFMatTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
		}

		protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			((EFMatAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
		}

		/// <summary>
		/// The trial logger is ended before the summary logger is finalized with the accumulator's
		/// output.
		/// </summary>
		protected override void FinalizeLoggers()
		{
			((EFMatTrialLogger)TrialLogger).EndTrialLogger();
			((EFMatSummaryLogger)TaskSummaryLogger).Finalize(((EFMatAccumulator)TaskAccumulator).Output());
		}
	}

}
