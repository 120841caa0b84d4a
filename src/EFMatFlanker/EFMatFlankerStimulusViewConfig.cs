/*
 * Per-trial settings for the flanker stimulus: which images the target and distractors use,
 * whether jitter is on along with its step size and grid bounds, and the stimulus scale and
 * spacing.
 */
using System.Collections.Generic;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {

        // PARAMETERS:
        public EFMatCongruencyStimulusSet stimulusSet; // Flanker task doesn't yet use DatasetItems or EFMatCongruencyTrialConfig.

        public EFMatCongruencyItemConfig targetConfg;
        public List<EFMatCongruencyItemConfig> distractorConfigs;

        public bool usingJitter = true;
        public double jitterAmount = 0.4;
        public double jitterVerticalBound = 1;
        public double jitterHorizontalBound = 1;

        public double stimSize = 1.0;
        public double stimSeparation = 0.17;
    }
}
