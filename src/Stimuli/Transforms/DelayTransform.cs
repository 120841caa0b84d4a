/*
 * Hands delaying entirely to the selected strategy, sample-shift or time-shift; the property
 * shares its name with the IDelayStrategy interface.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms.Delay;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Delay")]
    [PropertyChoiceInfo("Applies a delay underlying stimulus.")]
    public class DelayTransform : TransformBase
    {
        [AppendSelection(typeof(SampleShiftDelayStrategy), typeof(TimeShiftDelayStrategy))]
        public IDelayStrategy IDelayStrategy { get; set; }
        
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return IDelayStrategy.ApplyDelay(inputStream);
        }
    }
}
