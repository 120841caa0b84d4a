/*
 * Scene references for the tutorial: the stimulus row and response buttons it drives, and the
 * image set it draws from.
 */
using EFMatCongruency;
using UnityEngine;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerTutorialViewElements : EFMatTutorialViewElements
    {
        public EFMatFlankerStimulusViewElements stimulusViewElements;
        public EFMatFlankerResponseViewElements responseViewElements;
        public EFMatCongruencyStimulusSet stimulusSet;
    }
}
