/*
 * Scene component that gathers the view elements for each part of the task flow: props, task,
 * splash, intro, tutorial, practice feedback and mock trials, plus the list of stimulus sets.
 */
using System.Collections.Generic;
using EFMat;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public EFMatPropsViewElements propsViewElements;
        public EFMatCongruencyTaskViewElements taskViewElements;
        public EFMatTroActivityViewElements splashViewElements;
        public EFmatTaskIntroViewElements introViewElements;
        public EFMatTutorialViewElements tutorialViewElements;
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        /// <summary>
        /// Five fields share the MockTrialActivityViewElements type, so the mock-trial screens are
        /// told apart only by which field holds each one.
        /// </summary>
        public MockTrialActivityViewElements mockTrialIntroViewElements;
        public EFMatMockTrialViewElements mockTrialViewElements;
        public MockTrialActivityViewElements mockTrialSplashViewElements;
        public MockTrialActivityViewElements mockTrialTutorialViewElements;
        public MockTrialActivityViewElements mockTrialTutorialColorViewElements;
        public MockTrialActivityViewElements mockTrialTutorialShapeViewElements;
        public List<EFMatCongruencyStimulusSet> stimulusSets;
    }
}
