/*
 * Wraps a stream in a normalizer filter with the arguments 1 and -1, using the mono variant when
 * the stream has one channel and the general filter for any other channel count.
 */
using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Interaural Inverter")]
    [PropertyChoiceInfo("Inverts the waveform of the right channel.")]
    public class InterauralInversionTransform: TransformBase
    {
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            if(inputStream.Channels == 1)
            {
                return new NormalizerMonoFilter(inputStream, 1, -1);
            }
            return new NormalizerFilter(inputStream, 1, -1);
        }
    }
}
