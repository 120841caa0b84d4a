/*
 * Per-trial result filled by MuriMultiTask.EvaluateTrial. Its times are Epoch values, with the
 * presentation, cue, probe and border times taken from the stimulus view, and response is 0 when
 * the trial timed out.
 */
using TaskPattern;

namespace NewMuriMulti {
  public class MuriMultiTaskTrialResult: GeneralTaskTrialResult {
    public double presentationTime;
    public double responseTime;
    public double responseStartTime;
    public double firstResponseTime;
    public int firstResponse;
    public int response;
    public double probeResponseStartTime;

    public bool presentedMindWandering;
    public double mindWanderingResponseTime;
    public int mindWanderingResponse;

    public double presentCueTime;
    public double presentProbeTime;
    public double presentBorderTime;
  }
}
