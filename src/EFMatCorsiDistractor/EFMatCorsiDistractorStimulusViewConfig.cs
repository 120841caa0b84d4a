/*
 * Per-trial inputs for the stimulus view: the stimulus set and item config that select the sprite,
 * and the running accuracy with a flag for whether to show it as text.
 */
using EFMatCongruency;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {
        public EFMatCorsiDistractorTimingConfig timingConfig;
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;
        public EFMatCongruencyItemConfig stimConfig;
        public double accuracy;
        public bool isBelowThreshold;

        public bool showPercentageText;
        public double preTaskTime;

    }
}
