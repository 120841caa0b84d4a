/*
 * Timing settings for one simple stimulus-response trial. The sequence controllers read
 * canTrialTimeout, responseDelay and the inherited trialTimeoutTime to schedule the response view
 * and the timeout.
 */
using SimpleStimulusResponse.PART.StageInfoOptions.TaskTimeConstraintOptions;
using SimpleStimulusResponse.Task.Trial;
using SimpleStimulusResponse.Task.View;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Timing
{
    public class SimpleStimulusResponseTaskTimingConfig : GeneralTaskTimingConfig
    {
        public bool canTrialTimeout;
        public float practiceFeedbackTime;
        public float assessmentFeedbackTime;
        public ISimpleStimulusResponseTaskTimeConstraintOptions TimeConstraintOptions;
        public float responseDelay;
    }
    
}
