namespace DirectionTask
{
    /// <summary>
    /// The direction runner's stimulus view: the game plays each trial's direction stimulus as its
    /// obstacle nears and shows the trial's result on the obstacle.
    /// </summary>
    public class GamifiedDirectionTaskStimulusAdapter : TaskStimulusViewAdapter
    {
    }
}
