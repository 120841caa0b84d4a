/*
 * Builds the two sequences that run one trial side by side. The stimulus sequence drives the
 * stimulus view through the ITI, cue, delay, border and probe, and the response sequence drives
 * the response view through two response windows. They coordinate only through shared step
 * objects: the response sequence waits on the cue step and on the empty step after the border, and
 * the stimulus sequence waits on each response step. ConstructOutput reads results and start times
 * from the stored step fields, so BuildSequences must run before it.
 */
using System.Collections.Generic;
using CoreSequence;
using UnityEngine;

namespace NewDmccAxCpt {
  public class DmccAxCptTrialSequenceController : GeneralTrialSequenceController {

		private DmccAxCptTaskTrialConfig _config {
			get { return trialConfig as DmccAxCptTaskTrialConfig; }
		}

		private ShowElementStep showCueStep;
		private ShowElementStep showBorderStep;
		private ShowElementStep showProbeStep;
		private GetResponseStep<int> response1Step;
		private GetResponseStep<int> response2Step;

		protected override List<ITrialSequence> BuildSequences() {
			showCueStep = new ShowElementStep("Cue");
			showBorderStep = new ShowElementStep("Border");
			showProbeStep = new ShowElementStep("Probe");

			// Seconds are converted to milliseconds and rounded: 5.5 s gives 5500.
			response1Step = new GetResponseStep<int>(
				"Response1",
				Mathf.RoundToInt(_config.TimingConfig.response1Timeout * 1000)
			);
			response2Step = new GetResponseStep<int>(
				"Response2",
				Mathf.RoundToInt(_config.TimingConfig.response2Timeout * 1000)
			);

			// Marker step with no behavior of its own; it comes after the border period, and the
			// response sequence waits on it to open the second response window just as the probe
			// appears.
			var waitForNoTouch = new EmptyStep();

			var stimulusSequence = new SimpleSequence("stim").
				AddEventHandler(stimulusView).
				AddShow("ITI").
				AddWaitSeconds (_config.TimingConfig.itiDuration).
				AddHide("ITI").
				AddShow(showCueStep);
				// In fixed mode the cue stays for cueDuration, then the sequence waits out the
				// rest of the response window, for example 5.5 - 0.5 = 5.0 s; Max stops a cue
				// longer than the window from giving a negative wait.
				if (_config.TimingConfig.fixedStimDuration)
				{
					stimulusSequence.AddWaitSeconds    (_config.TimingConfig.cueDuration).
													 AddHide("Cue").
													 AddWaitSeconds (Mathf.Max(0f, _config.TimingConfig.response1Timeout - _config.TimingConfig.cueDuration));
				}
				else
				{
					stimulusSequence.AddStep(new WhenAnyStep(BasicWaitStep.FromSeconds(_config.TimingConfig.cueDuration), new WaitUntilFinishedStep(response1Step))). // Advance the sequence when either the cue is done or a response is done.
					    			 AddHide("Cue");
				}
				// In both modes the delay starts only after response1Step has finished, whether
				// answered or timed out.
				stimulusSequence.AddWaitFor(response1Step).
						 AddShow("Delay").
						 AddWaitSeconds (_config.TimingConfig.delayDuration    ).
						 AddHide("Delay").
						 AddShow(showBorderStep).
						 AddWaitSeconds (_config.TimingConfig.borderDuration).
						 AddStep(waitForNoTouch).
						 AddShow(showProbeStep);
				// The probe branch mirrors the cue branch, except that the border is hidden
				// together with the probe.
				if (_config.TimingConfig.fixedStimDuration)
				{
					stimulusSequence.AddWaitSeconds    (_config.TimingConfig.probeDuration).
						 			 AddHide("BorderAndProbe").
						 			 AddWaitSeconds (Mathf.Max(0f, _config.TimingConfig.response2Timeout - _config.TimingConfig.probeDuration));
				}
				else
				{
					stimulusSequence.AddStep(new WhenAnyStep(BasicWaitStep.FromSeconds(_config.TimingConfig.probeDuration), new WaitUntilFinishedStep(response2Step))). // Advance the sequence when either the probe is done or a response is done.
					    			 AddHide("BorderAndProbe");
				}
				stimulusSequence.AddWaitFor(response2Step);

			var responseSequence = new SimpleSequence("resp").
				AddEventHandler(responseView).
				AddWaitFor(showCueStep).
				AddShow("Response1").
				AddStep(response1Step).
				AddHide("Response1").
				AddWaitFor(waitForNoTouch).
				AddShow("Response2").
				AddStep(response2Step).
				AddHide("Response2");

			return new List<ITrialSequence>() {
				stimulusSequence,
				responseSequence
			};
		}

		protected override ITrialSequenceOutput ConstructOutput() {
			return new DmccAxCptTrialSequenceOutput() {
				Response1 = response1Step.GetResult(),
				Response2 = response2Step.GetResult(),
				ShowCueTime = showCueStep.StepStartTime,
				ShowBorderTime = showBorderStep.StepStartTime,
				ShowProbeTime = showProbeStep.StepStartTime
			};
		}
	}

}
