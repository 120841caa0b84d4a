/*
 * Trial of the direction task that keeps its trial number, streak number and presented direction,
 * and turns a generic response into a direction-specific trial output.
 */
using TaskPattern;
using UnityEngine;
using _Tasks._EFMat.Shared.GTP;
namespace DirectionTask
{
    public class DirectionTaskTrial : GeneralTaskTrial
    {
        public int TrialNumber {get; set;}
        public int StreakNumber {get; set;}
        public DirectionTaskDataset.Input.StimulusDirection StimDirection { get; set; }
        protected override ITaskTrialOutput ConstructTrialOutput(ITaskResponseOutput responseOutput)
        {
            var output = responseOutput.CastToConcreteType<GeneralTaskResponseOutput>();
            // SelectedInt is cast straight to the direction enum, so response indices must match
            // the enum's numeric values.
            return new DirectionTaskTrialOutput(StimDirection, (DirectionTaskDataset.Input.StimulusDirection)output.SelectedInt, output.startTimeEpoch, output.endTimeEpoch, output);
        }
        
    }
}
