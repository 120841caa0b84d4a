/*
 * Per-trial config that both sequence controllers read for timings and, in the tutorial, for the
 * correct cue response.
 */
using JALVOTIA.Core;
using CoreSequence;

namespace NewMuriMulti {
  public class MuriMultiTaskTrialConfig: CoreTaskTrialConfig {
    public MuriMultiTimingConfig TimingConfig { get; set; }

    public string TrialType { get; set; }

    public int CueCorrectResponse { get; set; }

  }
}
