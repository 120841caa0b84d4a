/*
 * Holds the scene references for the Corsi mock trial: the task container, the stimulus and
 * response elements, and the stimulus set. It also holds optional congruency distractor elements
 * and images, which EFMatCorsiMockTrialView checks for null before use.
 */
using EFMat;
using EFMatCongruency;
using TaskViewPresenter;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCorsi
{
    public class EFMatCorsiMockTrialViewElements : EFMatMockTrialViewElements
    {
        public Transform taskContainer;

        public EFMatCorsiStimulusViewElements stimulusViewElements;
        public EFMatCorsiResponseViewElements responseViewElements;

        public EFMatCongruencyTaskViewElements distractorViewElements;
        public EFMatCorsiStimulusSet stimulusSet;
        public EFMatCongruencyStimulusSet distractorStimulusSet;
    }
}
