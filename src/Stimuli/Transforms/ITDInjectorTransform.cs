/*
 * Injects an interaural time difference by asking the leading-ear choice for a channel on each
 * application and passing that channel, with the stream, to the selected ITD strategy.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli.Transforms.ITDInjector;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("ITD Injector")]
    [PropertyChoiceInfo("Applies an Interaural Time Difference to the underlying stimulus.")]
    public class ITDInjectorTransform : TransformBase
    {
        [AppendSelection(typeof(SampleShiftITDStrategy), typeof(TimeDelayITDStrategy), typeof(PhaseReencoderITDStrategy))]
        public IITDStrategy ITDStrategy { get; set; }
        
        [AppendSelection(typeof(LeftLeadingEar), typeof(RightLeadingEar), typeof(RandomLeadingEar))] 
        public ILeadingEar LeadingEar { get; set; }
        
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            return ITDStrategy.ApplyITD(inputStream, LeadingEar.Channel());
        }
    }
}
