/*
 * Tutorial version of the trial sequence. Instead of two timed sequences it builds seven short
 * ones with no wait steps: showing and hiding the ITI, the stimulus and the response buttons, then
 * ending the trial. The response step gets no timeout from the timing config, and its result is
 * replaced using the config's CueCorrectResponse before the buttons hide. The output has the same
 * form as the main controller's.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using CoreSequence;
using JALVOTIA.Core;


namespace NewMuriMulti {
  public class MuriMultiTutorialTrialSequenceController: GeneralTutorialSequenceController {
    ShowElementStep showStimStep;
    GetResponseStep<int> responseStep;
    /// <summary>
    /// This is a direct cast, so a trial config of another type throws InvalidCastException here
    /// rather than yielding null.
    /// </summary>
    private MuriMultiTaskTrialConfig _config { get { return (MuriMultiTaskTrialConfig) trialConfig; } }
    public MuriMultiTutorialTrialSequenceController(Guid contextId) : base(contextId) { }

    protected override List<ITrialSequence> BuildSequences() {
      showStimStep = new ShowElementStep("Stim");
      responseStep = new GetResponseStep<int>("Response", -1, false, 0, true);


      var showITISeq =
        new SimpleSequence("showITI")
          .AddEventHandler(stimulusView)
          .AddShow("ITI");

      // ########## BLANK SCREEN WAIT SEQ
      var hideITISeq =
        new SimpleSequence("hideITI")
          .AddEventHandler(stimulusView)
          .AddHide("ITI");

      // ########## SHOW STIMULI SEQ
      var showStim1Seq =
        new SimpleSequence("showStim1")
          .AddEventHandler(stimulusView)
          .AddShow(showStimStep);

      // ########## HIDE FIRST STIMUL SEQUENCE
      var hideStim1Seq =
        new SimpleSequence("hideStim1")
          .AddEventHandler(stimulusView)
          .AddHide("Stim");

      //  ########## RESPONSE 1
      var showResponse1ButtonsSeq =
        new SimpleSequence("showResponse1Buttons")
          .AddEventHandler(responseView)
          .AddShow("Response")
          .AddStep(responseStep);

      // ########## HIDE BUTTONS
      var hideResponse1ButtonsSeq =
        new SimpleSequence("hideResponse1Buttons")
          .AddEventHandler(responseView)
          .AddStep(new GeneralSequenceStep(() => responseStep.OverrideResult(_config.CueCorrectResponse == 0, _config.CueCorrectResponse)))
          .AddHide("Response");

      // ########## END TRIAL
      var endTrialSeq = new SimpleSequence("endTrial")
        .AddStep(new EndStep());

      // In hideResponse1Buttons, OverrideResult gets true only when CueCorrectResponse is 0,
      // together with the value itself: for 2 it is called with false and 2.
      return new List<ITrialSequence>() {
        showITISeq,
        hideITISeq,
        showStim1Seq,
        hideStim1Seq,
        showResponse1ButtonsSeq,
        hideResponse1ButtonsSeq,
        endTrialSeq
      };

    }
    protected override ITrialSequenceOutput ConstructOutput() {
      return new MuriMultiTrialSequenceOutput() {
        Response = responseStep.GetResult(),
        ShowStimTime = showStimStep.StepStartTime
      };
    }
  }
}
