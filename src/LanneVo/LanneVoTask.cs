#region enable/disable

#define DEBUG_TaskEase
#define DEBUG_Log

#if !UNITY_EDITOR
#undef DEBUG_TaskEase
#undef DEBUG_Log
#endif

#endregion enable/disable

//! INFO: This is not in the general task namespace as you will need to modify this to fit your own needs

using TaskPattern;
using UnityEngine;
using Debug = RALNOFEN.Debugging.Debug;
using DebugC = UnityEngine.Debug;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTask: JALVOTIA.Core.CoreTask
	{
		

		private LanneVoItemConfigurator _itemConfigurator
		{
			get { return ItemConfigurator as LanneVoItemConfigurator; }
		}

		private LanneVoTaskConfig _taskConfig {
			get { return Config as LanneVoTaskConfig; }
		}
		
		protected override ITaskTrialResult EvaluateTrial(ITaskTrial trial, ITaskTrialOutput trialOutput)
		{
		
			var responseOutput = ResponseOutput(trialOutput);
			var responderOutput = ResponderOutput(trialOutput) as LanneVoResponderOutput;

			return new LanneVoTaskTrialResult
			{
				presentationTime = EFMatNonITIPresentationTime,
				responseStartTime = responderOutput.responseStartTime,
				responseTime = responderOutput.responseTime,
				response = responderOutput.timedOut ? 0 : responseOutput.SelectedInt,
				isCorrect = IsCorrect(responseOutput.SelectedInt, responderOutput.timedOut),
				timedOut = responderOutput.timedOut
			};
		}
		
		private bool IsCorrect(int selectedValue, bool timedOut)
		{
			if (timedOut)
			{
				selectedValue = 0;
			}

			return _taskConfig.dataset.Evaluator.Evaluate(_itemConfigurator.TrialConfig, selectedValue);
		}


		protected override ITaskTrialFeedbackProperties CreateTrialFeedbackProperties(ITaskTrialOutput trialOutput, ITaskTrialResult trialResult)
		{
			var result = trialResult as LanneVoTaskTrialResult;
			
			return new LanneVoFeedbackProperties
			{
				isCorrect = result.isCorrect,
				isTimeout = result.timedOut,
				timingConfig = _taskConfig.TimingConfig as LanneVoTimingConfig
			};
		}
		
		
		protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue)
		{

			var configParams = new GeneralTaskItemConfiguratorParams
			{
				trialIndex = ((InfiniteSequenceAlgorithmValue)algorithmValue).SequenceIndex,
				trialOutput = TrialOutput,
				trialResult = TrialResult
			};

			_itemConfigurator.Update(configParams);

			if (!_itemConfigurator.HasItemConfig) return null;
			
			
			currentTrial.ResponseView()?.SetConfig( NextResponseViewConfig() );
			
			currentTrial.StimulusView()?.SetConfig( NextStimulusViewConfig());

			(currentTrial as LanneVoTaskTrial).keyboardInputConfig = _taskConfig.KeyboardConfig;

			return currentTrial;
		}

		
		protected virtual LanneVoStimulusViewConfig NextStimulusViewConfig()
		{
			return new LanneVoStimulusViewConfig
			{
				itemConfig = _itemConfigurator.StimConfig,
				timingConfig = _taskConfig.TimingConfig as LanneVoTimingConfig
			};
		}
		
		protected virtual LanneVoResponseViewConfig NextResponseViewConfig()
		{
			return new LanneVoResponseViewConfig
			{
				itemConfig = _itemConfigurator.ResponseConfig,
				timingConfig = _taskConfig.TimingConfig as LanneVoTimingConfig,
				keyboardInputConfig = _taskConfig.KeyboardConfig
			};
		}

		protected override void LogTrialOutput(ITaskTrialOutput trialOutput)
		{
			((LanneVoTrialLogger)TrialLogger).SetConfigurator(_itemConfigurator, _taskConfig);
			((LanneVoTrialLogger)TrialLogger).AddResults(TrialResult, trialOutput);
		}


		protected override void AddResultsToAccumulator(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
		{
			((LanneVoAccumulator)TaskAccumulator).SetTaskConfig(_taskConfig);
			((LanneVoAccumulator)TaskAccumulator).AddResults(taskTrialResult, trialOutput);
		}


		protected override void FinalizeLoggers()
		{
			((LanneVoTrialLogger)TrialLogger).EndTrialLogger();
			((LanneVoSummaryLogger)TaskSummaryLogger).Finalize(((LanneVoAccumulator)TaskAccumulator).Output());
		}

		
	}
}
