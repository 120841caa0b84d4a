/*
 * Runs two parallel sequences per trial. The stimulus sequence shows the ITI, then the stimulus,
 * and later a delay, while the response sequence waits for the stimulus, shows the first response
 * buttons and collects one integer response. The two are linked through showStimStep and
 * responseStep, whose results form the output.
 */
using System.Collections.Generic;

using UnityEngine;
using CoreSequence;
using JALVOTIA.Core;

namespace NewMuriMulti {
  public class MuriMultiTrialSequenceController: GeneralTrialSequenceController {
    ShowElementStep showStimStep;
    GetResponseStep<int> responseStep;

    private MuriMultiTaskTrialConfig _config { get { return trialConfig as MuriMultiTaskTrialConfig; } }

    protected override List<ITrialSequence> BuildSequences() {
      showStimStep = new ShowElementStep("Stim");
      // The timeout is in milliseconds: 5.5 s becomes 5500.
      responseStep = new GetResponseStep<int>("Response", Mathf.RoundToInt(_config.TimingConfig.response1Timeout * 1000));
      var waitResponseStep = new EmptyStep();

      var stimSeq =
        new SimpleSequence("stim")
        .AddEventHandler(stimulusView)
        .AddShow("ITI")
        .AddWaitSeconds(_config.TimingConfig.itiDuration)
        .AddHide("ITI")
        .AddShow(showStimStep);

      // With cue 0.5 and response1Timeout 5.5, the cue hides after 0.5 s and a further 5.0 s pass,
      // giving 5.5 s from stimulus onset. Max keeps the wait at 0 if the cue is longer than the
      // timeout.
      if (_config.TimingConfig.fixedStimDuration) {
        stimSeq.AddWaitSeconds(_config.TimingConfig.cueDuration)
          .AddHide("Cue")
          .AddWaitSeconds(Mathf.Max(0, _config.TimingConfig.response1Timeout - _config.TimingConfig.cueDuration));
      } else {
        // Hides the cue at whichever comes first: the cue duration ending or the response step
        // finishing.
        stimSeq.AddStep(new WhenAnyStep(
          BasicWaitStep.FromSeconds(_config.TimingConfig.cueDuration),
          new WaitUntilFinishedStep(responseStep)
        ))
        .AddHide("Cue");
      }

      stimSeq.AddWaitFor(responseStep)
        .AddShow("Delay")
        .AddWaitSeconds(_config.TimingConfig.delayDuration)
        .AddHide("Delay");

      if (_config.TimingConfig.fixedStimDuration) {
        stimSeq.AddWaitSeconds(_config.TimingConfig.probeDuration)
          .AddHide("BorderAndProbe")
          .AddWaitSeconds(Mathf.Max(0, _config.TimingConfig.response2Timeout - _config.TimingConfig.probeDuration));
      }

      // Waiting for showStimStep makes the buttons appear only once the stimulus is shown.
      var responseSeq =
        new SimpleSequence("resp")
        .AddEventHandler(responseView)
        .AddWaitFor(showStimStep)
        .AddShow("Response1")
        .AddStep(responseStep)
				.AddHide("Response1");

      return new List<ITrialSequence>() { stimSeq, responseSeq };
    }

    protected override ITrialSequenceOutput ConstructOutput() {
      return new MuriMultiTrialSequenceOutput() {
        Response = responseStep.GetResult(),
        ShowStimTime = showStimStep.StepStartTime
      };
    }
  }
}
