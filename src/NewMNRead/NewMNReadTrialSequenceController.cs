/*
 * Builds two sequences per trial that share steps. The stimulus sequence shows "Stim", passes the
 * empty step, waits for the response step and then hides "Stim". The response sequence waits for
 * the empty step, shows "Resp" and then runs the response step. ConstructOutput reads the start
 * and response times from that shared response step.
 */
using System.Collections.Generic;
using AOT;
using RALNOFEN.Audio;
using CoreSequence;
using UnityEngine;

namespace NewMNRead
{
	public class NewMNReadTrialSequenceController : GeneralTrialSequenceController
	{
		private GetResponseStep<int> getResponseStep;
		protected override List<ITrialSequence> BuildSequences()
		{
			var emptyStep = new EmptyStep();
			getResponseStep = new GetResponseStep<int>("Response", -1);
			
			var stimSeq = new SimpleSequence("stim")
				.AddEventHandler(stimulusView)
				.AddShow("Stim")
				.AddStep(emptyStep)
				.AddWaitFor(getResponseStep)
				.AddHide("Stim");

			var respSeq = new SimpleSequence("resp")
				.AddEventHandler(responseView)
				.AddWaitFor(emptyStep)
				.AddShow("Resp")
				.AddStep(getResponseStep);

			var sequences = new List<ITrialSequence>() { stimSeq, respSeq};
			return sequences;
		}

		protected override ITrialSequenceOutput ConstructOutput()
		{
			// Must run after BuildSequences, which creates getResponseStep.
			var output = new NewMNReadTrialSequenceOutput()
			{
				StartTime = getResponseStep.GetResult().StartTime,
				ResponseTime = getResponseStep.GetResult().ResponseTime,
				
				
			};

			return output;
		}
	}
}
