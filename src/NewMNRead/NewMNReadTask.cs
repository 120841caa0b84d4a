/*
 * Drives each trial of the new MNRead task. NextTrial asks the item configurator for the item at
 * the algorithm's sequence index. When an item exists, it pushes the view item config into the
 * response and stimulus views. EvaluateTrial combines the dataset evaluator's output, that index
 * and the response time into a trial result. The result feeds the feedback properties, the trial
 * logger and the accumulator. FinalizeLoggers closes the trial log and writes the accumulator
 * output through the summary logger.
 */
using RALNOFEN.Utility;
using TaskPattern;

namespace NewMNRead
{
	public class NewMNReadTask : GeneralTask
	{
		protected NewMNReadTaskItemConfigurator _itemConfigurator => ItemConfigurator as NewMNReadTaskItemConfigurator;
		protected NewMNReadTaskConfig _taskConfig => Config as NewMNReadTaskConfig;

		protected override ITaskTrialResult EvaluateTrial(
			ITaskTrial trial,
			ITaskTrialOutput trialOutput)
		{
			ResponseOutput(trialOutput);
			ResponderOutput(trialOutput);
            
			// The trial number is the algorithm's current sequence index. This throws if the
			// algorithm or its value is of another type.
			var buttonValue = (((InfiniteSequenceAlgorithm)Algorithm).GetValue() as InfiniteSequenceAlgorithmValue)
				.SequenceIndex;

			// Uses whichever evaluator the dataset created on its most recent NextTrial call.
			var evaluatorOutput = _taskConfig.Dataset.Evaluator.Evaluate();

			var readTrialSequenceOutput = (NewMNReadTrialSequenceOutput) SequenceOutput(trialOutput);
			
			// The time difference is divided by 1000; for example, start 2000 and response 3500
			// give 1.5.
			var rt = (float) (readTrialSequenceOutput.ResponseTime - readTrialSequenceOutput.StartTime) / 1000;

			var trialResult = new NewMNReadTaskTrialResult
			{
				TrialNumber = buttonValue,
				ResponseTime = rt,
				EvaluatorOutput = evaluatorOutput
			};
           
			return trialResult;
		}
		
		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(
			ITaskTrialOutput trialOutput,
			ITaskTrialResult trialResult)
		{
			var readPreArithTaskResult = trialResult as NewMNReadTaskTrialResult;

			var feedbackProperties = new NewMNReadFeedbackProperties
			{
				isCorrect = readPreArithTaskResult.EvaluatorOutput.IsCorrect
			};
            
			return feedbackProperties;
		}
		
		
		protected override ITaskTrial NextTrial(
			ITaskTrial currentTrial,
			ITaskAlgorithmValue algorithmValue)
		{
           
			var value = algorithmValue as InfiniteSequenceAlgorithmValue;
			_itemConfigurator.UpdateConfiguration(new GeneralTaskItemConfiguratorParams
			{
				trialIndex = value.SequenceIndex,
				trialOutput = TrialOutput ,
				trialResult = TrialResult
			});

            
			// No item ends the run: null is returned and both views keep their previous configs.
			if (_itemConfigurator.CurrentTrial == null) return null;

            currentTrial.ResponseView()?.SetConfig(NextResponseViewConfig());
			currentTrial.StimulusView()?.SetConfig(NextStimulusViewConfig());
          
			return currentTrial;
		}
        
		private NewMNReadTaskStimulusViewConfig NextStimulusViewConfig()
		{
			var newStimulusViewConfig = new NewMNReadTaskStimulusViewConfig
			{
				ItemConfig = _itemConfigurator.ViewItemConfig
			};
            
			return newStimulusViewConfig;
		}

		private NewMNReadTaskResponseViewConfig NextResponseViewConfig()
		{
			var newResponseViewConfig = new NewMNReadTaskResponseViewConfig
			{
				ItemConfig = _itemConfigurator.ViewItemConfig
			};
            
			return newResponseViewConfig;
		}
		
		protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
		{
			var logger = (NewMNReadTaskTrialLogger)TrialLogger;
			logger.ItemConfigurator = _itemConfigurator;
			logger.AddResults(TrialResult, trialOutput);
		}
		
		protected override void AddResultsToAccumulator(
			ITaskTrialResult taskTrialResult,
			ITaskTrialOutput trialOutput)
		
		{
			(TaskAccumulator as NewMNReadTaskAccumulator).AddResults(TrialResult, trialOutput);
		}
        
		protected override void FinalizeLoggers()
		{
			var trialLogger = (NewMNReadTaskTrialLogger)TrialLogger;
			var summaryLogger = (NewMNReadTaskSummaryLogger)TaskSummaryLogger;
        
			// The trial log is closed before the summary is written from the accumulator output.
			trialLogger.EndTrialLogger();
			summaryLogger.Finalize(TaskAccumulator.Output());
		}
		
	}
}
