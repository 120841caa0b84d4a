/*
 * Task view for the simple stimulus-response task. It exposes its elements as
 * SimpleStimulusResponseTaskViewElements, does nothing before or after a trial runs, and ends
 * feedback at once by passing itself to the completion callback.
 */
using System;
using EFMat;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Task;
using SimpleStimulusResponse.Task.View;
using TaskPattern;
using UnityEngine;
using UnityEngine.Serialization;
using UnityEngine.UI;

namespace SimpleStimulusResponse
{
    public class SimpleStimulusResponseTaskView : GeneralTaskView, ITaskTrialFeedback, ITrialLifecycleDelegate
    {

        /// <summary>
        /// The as cast yields null when Elements is some other type.
        /// </summary>
        private SimpleStimulusResponseTaskViewElements _elements => Elements as SimpleStimulusResponseTaskViewElements;
        public SimpleStimulusResponseTaskViewElements GetElements => _elements;
        
        public void TrialWillRun(ITaskTrial trial) { }
        public void TrialDidRun(ITaskTrial trial) { }
        
        /// <summary>
        /// Shows no feedback; invoking done immediately lets the trial flow continue without delay.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            done?.Invoke(this);
        }
        

    }
}
