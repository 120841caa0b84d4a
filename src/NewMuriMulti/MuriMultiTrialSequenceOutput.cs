/*
 * Output of one trial sequence: the integer response result and the start time of the stimulus
 * step.
 */
using JALVOTIA.Core;
using CoreSequence;

namespace NewMuriMulti {
  public class MuriMultiTrialSequenceOutput: GeneralTrialSequenceOutput {


    public ResponseStepResult<int> Response;
    public double ShowStimTime;

  }
}
