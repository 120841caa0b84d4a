/*
 * Per-trial settings: timing, trial type, and the correct cue and probe responses.
 */
using JALVOTIA.Core;

namespace NewDmccAxCpt {
  public class DmccAxCptTaskTrialConfig : CoreTaskTrialConfig {
    public DmccAxCptTimingConfig TimingConfig { get; set; }
    public string TrialType { get; set; }
    public int CueCorrectResponse { get; set; }
    public int ProbeCorrectResponse { get; set; }
	}
}
