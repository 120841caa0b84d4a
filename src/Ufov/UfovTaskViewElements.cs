/*
 * Inspector references for the task view: its container plus stimulus, response and remedial
 * splash elements.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using EFMat;

namespace Ufov
{
    public class UfovTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public UfovStimulusViewElements stimulusViewElements;
        public UfovResponseViewElements responseViewElements;
        public EFMatRemedialSplashViewElements remedialSplashViewElements;
    }
}
