/*
 * Practice variant of SimpleStimulusResponseTask that adds a public MaxFailedTrials count and
 * otherwise inherits all behaviour.
 */
using SimpleStimulusResponse.Task.Response;
using SimpleStimulusResponse.Task.Scoring;
using SimpleStimulusResponse.Task.Sequencing;
using SimpleStimulusResponse.Task.Settings;
using SimpleStimulusResponse.Task.Trial;
using SimpleStimulusResponse.Task.View;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Task
{
  public class SimpleStimulusResponsePracticeTask : SimpleStimulusResponseTask
  {
    public int MaxFailedTrials;
    
  }
}
