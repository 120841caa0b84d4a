/*
 * Groups under one container the scene elements of the stimulus, response, feedback and remedial
 * splash views.
 */
using SimpleStimulusResponse.Task.Feedback.View;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Task
{
    public class SimpleStimulusResponseTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public SimpleStimulusResponseTaskStimulusViewElements stimulusViewElements;
        public SimpleStimulusResponseTaskResponseViewElements responseViewElements;
        public SimpleStimulusResponseTaskFeedbackViewElements feedbackViewElements;
        public EFMatRemedialSplashViewElements remedialSplashViewElements;
    }
}
