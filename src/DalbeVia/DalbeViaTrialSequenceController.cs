using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace NewDalbeVia
{
	/// <summary>
	/// One flanker trial as two sequences: the stimulus sequence waits the ITI, then shows the row
	/// until the answer; the response sequence shows the two buttons with the row and waits for one
	/// until the response timeout.
	/// </summary>
	public class DalbeViaTrialSequenceController : GeneralTrialSequenceController
	{
		private GetResponseStep<int> responseStep;
		private DalbeViaTaskTrialConfig _config => trialConfig as DalbeViaTaskTrialConfig;

		protected override List<ITrialSequence> BuildSequences()
		{
			DalbeViaTimingConfig timing = _config.TimingConfig;
			var showStimStep = new ShowElementStep("Stim");
			// The timeout is in milliseconds; 0 waits without end.
			int timeoutMs = timing.responseTimeoutTime > 0 ? Mathf.RoundToInt((float)timing.responseTimeoutTime * 1000f) : 0;
			responseStep = new GetResponseStep<int>("Response", timeoutMs);

			var stimSeq = new SimpleSequence("stim")
				.AddEventHandler(stimulusView)
				.AddShow("ITI")
				.AddWaitSeconds((float)timing.itiDuration)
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
