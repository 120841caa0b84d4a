/*
 * Scene component that links the task view's container to the stimulus, response and remedial
 * splash view elements beneath it.
 */
using EFMat;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskViewElements : MonoBehaviour, ITaskViewElements
	{
        public Transform container;
        public EFMatCongruencyStimulusViewElements stimulusViewElements;
        public EFMatCongruencyResponseViewElements responseViewElements;
        public EFMatRemedialSplashViewElements remedialSplashViewElements;
    }
}
