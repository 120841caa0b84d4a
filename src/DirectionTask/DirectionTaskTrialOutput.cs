/*
 * Immutable record of one direction trial built by DirectionTaskTrial.ConstructTrialOutput: the
 * direction shown, the direction chosen, presentation and end times, and the generic response they
 * came from.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskTrialOutput : GeneralTaskTrialOutput
    {
        public DirectionTaskDataset.Input.StimulusDirection StimDirection{ get; private set; }
        public DirectionTaskDataset.Input.StimulusDirection ResponseDirection{ get; private set; }
        public double TimeOfPresentation { get; private set; }
        public double EndTime { get; private set; }
        public DirectionTaskTrialOutput(DirectionTaskDataset.Input.StimulusDirection stimDirection, 
            DirectionTaskDataset.Input.StimulusDirection responseDirection, 
            double timeOfPresentation,
            double endTime,
            GeneralTaskResponseOutput responseOutput)
        {
            StimDirection = stimDirection;
            ResponseDirection = responseDirection;
            TimeOfPresentation = timeOfPresentation;
            EndTime = endTime;
            // The raw response goes into the inherited field, next to the typed values above.
            this.responseOutput = responseOutput;
        }
    }
}
