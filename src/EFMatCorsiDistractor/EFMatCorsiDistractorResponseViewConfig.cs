/*
 * Inputs for the Corsi distractor response view: timing, the stimulus set that supplies the
 * response sprites, and the item configs for responses A and B, which the view copies into its
 * presenter.
 */
using EFMatCongruency;
using TaskPattern;
using UnityEngine;
namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseViewConfig : EFMatCongruencyResponseViewConfig
    {
        public float cueTime = 0.5f;
        public EFMatCorsiDistractorTimingConfig timingConfig;
        public EFMat.EFMatCongruencyStimulusSet stimulusSet;

        public EFMatCongruencyItemConfig responseAConfig;
        public EFMatCongruencyItemConfig responseBConfig;
    }
}
