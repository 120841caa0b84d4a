using System.Collections.Generic;
using CoreSequence;
using TaskPattern;
using UnityEngine;

namespace NewVelveTor
{
	/// <summary>
	/// One trial as two sequences: the stimulus sequence waits the ITI, then shows the word until
	/// the answer; the response sequence shows the two buttons with it and waits for one until the
	/// response timeout. The timing is the one the task gave the response view.
	/// </summary>
	public class VelveTorTrialSequenceController : GeneralTrialSequenceController
	{
		private GetResponseStep<int> responseStep;

		protected override List<ITrialSequence> BuildSequences()
		{
			var timing = ((responseView as GeneralTaskView)?.Config as VelveTorResponseViewConfig)?.timingConfig;
			float iti = timing != null ? timing.itiDuration : 0f;
			float timeout = timing == null ? 0f : timing.responseTimeoutTime > 0 ? timing.responseTimeoutTime : timing.trialTimeoutTime;
			var showStimStep = new ShowElementStep("Stim");
			// The timeout is in milliseconds; 0 waits without end.
			responseStep = new GetResponseStep<int>("Response", timeout > 0 ? Mathf.RoundToInt(timeout * 1000f) : 0);

			var stimSeq = new SimpleSequence("stim")
				.AddEventHandler(stimulusView)
				.AddShow("ITI")
				.AddWaitSeconds(iti)
				.AddHide("ITI")
				.AddShow(showStimStep)
				.AddWaitFor(responseStep)
				.AddHide("Stim");

			var responseSeq = new SimpleSequence("resp")
				.AddEventHandler(responseView)
				.AddWaitFor(showStimStep)
				.AddShow("Response")
				.AddStep(responseStep)
				.AddHide("Response");

			return new List<ITrialSequence>() { stimSeq, responseSeq };
		}

		protected override ITrialSequenceOutput ConstructOutput()
		{
			return new SimpleResponseTrialSequenceOutput<int>() {
				Response = responseStep.GetResult()
			};
		}
	}
}
