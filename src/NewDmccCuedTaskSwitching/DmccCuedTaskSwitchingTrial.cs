using System.Collections.Generic;
using CoreSequence;
using JALVOTIA.Core;
using UnityEngine;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// The sequence controller reads every duration and the timeout from TimingConfig, and the cue
  /// and probe from Item.
  /// </summary>
  public class DmccCuedTaskSwitchingTaskTrialConfig : CoreTaskTrialConfig {
    public DmccCuedTaskSwitchingTimingConfig TimingConfig { get; set; }
    public DmccCuedTaskSwitchingDatasetItem Item { get; set; }
  }

  public class DmccCuedTaskSwitchingTaskTrial : CoreTaskTrial {
  }

  public class DmccCuedTaskSwitchingTrialSequenceOutput : GeneralTrialSequenceOutput {
    public ResponseStepResult<int> Response;
    /// <summary>
    /// Each of these times is the StepStartTime of the matching show step.
    /// </summary>
    public double ShowCueTime;
    public double ShowProbeTime;
  }

  /// <summary>
  /// Two sequences side by side: stim waits the ITI, shows the cue for cueDuration, waits the
  /// delay and shows the probe; resp opens "Response" at the probe's onset and waits for the
  /// answer until responseTimeoutTime. The probe leaves after probeDuration, or at the answer
  /// unless its duration is fixed.
  /// </summary>
  public class DmccCuedTaskSwitchingTrialSequenceController : GeneralTrialSequenceController {
    private DmccCuedTaskSwitchingTaskTrialConfig _config => trialConfig as DmccCuedTaskSwitchingTaskTrialConfig;

    private ShowElementStep showCueStep;
    private ShowElementStep showProbeStep;
    private GetResponseStep<int> responseStep;

    protected override List<ITrialSequence> BuildSequences() {
      DmccCuedTaskSwitchingTimingConfig timing = _config.TimingConfig;
      showCueStep = new ShowElementStep("Cue");
      showProbeStep = new ShowElementStep("Probe");
      // Seconds become rounded milliseconds: 3.2 s gives 3200.
      responseStep = new GetResponseStep<int>("Response", Mathf.RoundToInt((float)timing.responseTimeoutTime * 1000));

      var stimulusSequence = new SimpleSequence("stim")
        .AddEventHandler(stimulusView)
        .AddShow("ITI")
        .AddWaitSeconds((float)timing.itiDuration)
        .AddHide("ITI")
        .AddShow(showCueStep)
        .AddWaitSeconds((float)timing.cueDuration)
        .AddHide("Cue")
        .AddWaitSeconds((float)timing.delayDuration)
        .AddShow(showProbeStep);
      if (timing.fixedStimDuration) {
        stimulusSequence.AddWaitSeconds((float)timing.probeDuration);
      } else {
        stimulusSequence.AddStep(new WhenAnyStep(BasicWaitStep.FromSeconds((float)timing.probeDuration), new WaitUntilFinishedStep(responseStep)));
      }
      stimulusSequence.AddHide("Probe")
        .AddWaitFor(responseStep);

      var responseSequence = new SimpleSequence("resp")
        .AddEventHandler(responseView)
        .AddWaitFor(showProbeStep)
        .AddShow("Response")
        .AddStep(responseStep)
        .AddHide("Response");

      return new List<ITrialSequence>() { stimulusSequence, responseSequence };
    }

    protected override ITrialSequenceOutput ConstructOutput() {
      return new DmccCuedTaskSwitchingTrialSequenceOutput() {
        Response = responseStep.GetResult(),
        ShowCueTime = showCueStep.StepStartTime,
        ShowProbeTime = showProbeStep.StepStartTime
      };
    }
  }
}
