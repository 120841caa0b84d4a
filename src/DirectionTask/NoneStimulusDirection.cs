/*
 * Stimulus direction option that reports None for both its mode and its direction. Unlike the
 * other options, its GetDirection is public.
 */
using DirectionTaskDataset.Input;
using Stimuli;
using RALNOFEN.Parameters;

namespace DirectionTask
{
    [PropertyChoiceTitle("None", "")]
    public class NoneStimulusDirection : StimulusPropertyGroup, IStimulusDirection
    {
        public Input.DirectionMode DirectionMode => Input.DirectionMode.None;
        
        public StimulusDirection GetDirection()
        {
            return StimulusDirection.None;
        }
    }
}
