/*
 * Trial type for the simple stimulus-response task. Its constructor does nothing, so all behaviour
 * comes from GeneralTaskTrial.
 */
using GoNoGo;
using SimpleStimulusResponse.PART.AssessmentItemOptions;
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Scoring;
using SimpleStimulusResponse.Task.Stimulus;
using SimpleStimulusResponse.Task.Sequencing;
using SimpleStimulusResponse.Task.Settings;
using SimpleStimulusResponse.Task.Timing;
using SimpleStimulusResponse.Task.View;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Trial
{
    public class SimpleStimulusResponseTaskTrial : GeneralTaskTrial
    {
        public SimpleStimulusResponseTaskTrial()
        {
            
        }
    }
}
