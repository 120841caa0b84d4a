/*
 * Unity component holding the scene references the fluency controller passes to its tasks through
 * EFMatFluencyTaskControllerConfig. Unity serializes its public fields, so they are assigned in
 * the Inspector.
 */
using System.Collections.Generic;
using EFMat;
using RALNOFEN.MonoBehaviours;
using MoreMountains.Tools;
using NewMuri;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        // Universal View Elements
        public Transform container;
        public EFMatPropsViewElements propsViewElements;

        // MatFluency View Elements
        public EFMatFluencyTaskViewElements taskViewElements;
        public EFMatTroActivityViewElements splashViewElements;
        public EFmatTaskIntroViewElements introViewElements;
        public EFMatTutorialViewElements tutorialViewElements;
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        public MockTrialActivityViewElements mockTrialIntroViewElements;
        public EFMatMockTrialViewElements mockTrialViewElements;
        /// <summary>
        /// The intro, splash and tutorial mock-trial fields share one type, so each must be wired
        /// to its own scene object.
        /// </summary>
        public MockTrialActivityViewElements mockTrialSplashViewElements;
        public MockTrialActivityViewElements mockTrialTutorialViewElements;

        // MatFluency stim sets
        public List<EFMatFluencyStimulusSet> stimulusSets;
        /// <summary>
        /// Sits with the stimulus sets and is passed along with the other elements when tasks are
        /// built.
        /// </summary>
        public MuriFeedbackViewElements feedbackElements;
    }
}
