/*
 * Band-passes a stream by convolving it with FIR Butterworth coefficients built from FilterOrder
 * and the two cut-off frequencies.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using RALNOFEN.Mathematics.FIRFilters;


namespace Stimuli.Transforms
{
    [PropertyChoiceTitle("Butterworth FIR Bandpass")]
    [PropertyChoiceInfo("Applies an FIR butterworth bandpass filter to the signal.")]
    [IntFieldDisplay(nameof(FilterOrder), "Filter Order", defaultValue: 510, minValue: 2, maxValue: 1_000_000, "")]
    [DoubleFieldDisplay(nameof(LowerCutOff), "Lower Cut-Off", defaultValue: 1681.793, minValue: 0.01, maxValue: 100_000, "Hz")]
    [DoubleFieldDisplay(nameof(UpperCutOff), "Upper Cut-Off", defaultValue: 2378.414, minValue: 0.01, maxValue: 100_000, "Hz")]
    public class ButterworthFIRFilter : TransformBase
    {
        [DisplayInputField(nameof(FilterOrder))]
        public int FilterOrder { get; set; }
        [DisplayInputField(nameof(LowerCutOff))]
        public double LowerCutOff { get; set; }
        [DisplayInputField(nameof(UpperCutOff))]
        public double UpperCutOff { get; set; }
        [DisplayInputFieldKey(nameof(FilterOrder))]
        public string FilterOrderKey { get; set; }
        [DisplayInputFieldKey(nameof(LowerCutOff))]
        public string LowerCutOffKey { get; set; }
        [DisplayInputFieldKey(nameof(UpperCutOff))]
        public string UpperCutOffKey { get; set; }
        
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // Coefficients are rebuilt on every call from the input's own sampling rate, so the
            // same cut-offs in Hz hold for streams at different rates; the Key properties are not
            // read here.
            return inputStream.Convolve(FIRButterworth.BandpassCoefficients(FilterOrder, LowerCutOff, UpperCutOff, inputStream.SamplingRate));
        }
    }
}
