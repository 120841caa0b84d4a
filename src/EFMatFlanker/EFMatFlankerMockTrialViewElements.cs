/*
 * Holds the scene references that the flanker mock trial view reads: the five stimulus slots, the
 * two response buttons and the stimulus set that supplies their sprites.
 */
using PropertyAttribute = UnityEngine.PropertyAttribute; 
using UnityEngine;
using UnityEngine.UI;
using KAUI;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialViewElements : EFMatMockTrialViewElements
    {
        public EFMatFlankerStimulusViewElements stimulusViewElements;
        public EFMatFlankerResponseViewElements responseViewElements;
        public EFMatCongruencyStimulusSet stimulusSet;
    }
}
