/*
 * Scene component with the task container plus the stimulus, response and remedial splash view
 * elements.
 */
using UnityEngine;

using TaskPattern;
using EFMat;

namespace Mot{
    public class MotTaskViewElements: MonoBehaviour, ITaskViewElements{
        public Transform container;
        public MotStimulusViewElements stimulusViewElements;
        public MotResponseViewElements responseViewElements;
        public EFMatRemedialSplashViewElements remedialSplashViewElements;
    }
}
