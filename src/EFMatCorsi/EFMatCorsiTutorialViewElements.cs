/*
 * Holds the scene references for the Corsi tutorial; EFMatCorsiTutorialView reads
 * stimulusViewElements and stimulusSet from here.
 */
using EFMat;
using UnityEngine;

namespace EFMatCorsi {
    public class EFMatCorsiTutorialViewElements : EFMatTutorialViewElements
    {
        public EFMatCorsiStimulusViewElements stimulusViewElements;
        public EFMatCorsiResponseViewElements responseViewElements;
        public EFMatCorsiStimulusSet stimulusSet;
    }
}
