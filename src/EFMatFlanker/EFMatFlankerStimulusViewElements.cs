/*
 * Scene references for the flanker row: two distractors to the left of the target, two to the
 * right, and the parent transform that jitter moves.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusViewElements : EFMatCongruencyStimulusViewElements
    {
        public EFMatFlankerStimulusItemViewElements distractorA1;
        public EFMatFlankerStimulusItemViewElements distractorA2;
        public EFMatFlankerStimulusItemViewElements target;
        public EFMatFlankerStimulusItemViewElements distractorB1;
        public EFMatFlankerStimulusItemViewElements distractorB2;

        public Transform jitterObject;
    }
}
