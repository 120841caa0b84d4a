using RALNOFEN.Audio;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Parameters;
using System;

namespace Stimuli.Transforms
{
    /// <summary>
    /// Cuts a window of StimulusDuration from the stream, starting at offset or at a random point
    /// when randomStart is set. Each end is shaped by its own window function.
    /// </summary>
    [PropertyChoiceTitle("Segmentor")]
    [PropertyChoiceInfo("segment the stream from start to duration")]
    [BoolDisplay("RandomStart","Randomize start", true)]
    public class SegmentorTransform : TransformBase
    {
        #region Serialized Attributes
        /// <summary>
        /// Determines whether to start at a random point within the stream padding.
        /// </summary>
        [DisplayInputField("RandomStart")]
        public bool randomStart { get; set; }
        /// <summary>
        /// Determines the amount of time (samples) of the output stream.
        /// </summary>
        [AppendSelection(
            typeof(FixedSimpleStimulusDuration),
            typeof(RovingStimulusDuration),
            typeof(ControlledSimpleStimulusDuration))]
        public ISimulusDuration StimulusDuration { get; set; }
        /// <summary>
        /// Determines the starting point of the segment.
        /// </summary>
        public int offset { get; set; }
        /// <summary>
        /// The windowing function to apply to the startpoint.
        /// </summary>
        [PropertyGroupTitle("Windowing Function Start", "")]
        [AppendSelection(
            typeof(HammingWindow),
            typeof(HannWindow),
            typeof(BlackmanHarrisWindow),
            typeof(SineWindow),
            typeof(TriangularWindow),
            typeof(SquareWindow))]
        public IWindowingFunction WindowingFunctionStart { get; set; }
        /// <summary>
        /// The windowing function to apply to the endpoint.
        /// </summary>
        [PropertyGroupTitle("Windowing Function End", "")]
        [AppendSelection(
            typeof(HammingWindow),
            typeof(HannWindow),
            typeof(BlackmanHarrisWindow),
            typeof(SineWindow),
            typeof(TriangularWindow),
            typeof(SquareWindow))]
        public IWindowingFunction WindowingFunctionEnd { get; set; }
        #endregion
        /// <summary>
        /// Each skirt length in samples is the sampling rate times the skirt duration, rounded up.
        /// For example, 44100 × 0.005 = 220.5 becomes 221 samples.
        /// </summary>
        protected override IBGCStream ApplyTransform(IBGCStream inputStream)
        {
            // The duration is drawn on every application, so roving or controlled values can vary
            // between intervals. Start and end windows are queried independently.
            return inputStream.Segmentor(
                        WindowingFunctionStart.GetWindowingFunction(),
                        WindowingFunctionEnd.GetWindowingFunction(),
                        randomStart,
                        offset,
                        StimulusDuration.GetStimulusDuration(true),
                        (int)Math.Ceiling(inputStream.SamplingRate * WindowingFunctionStart.GetWindowSkirtDuration()),
                        (int)Math.Ceiling(inputStream.SamplingRate * WindowingFunctionEnd.GetWindowSkirtDuration())
                        );
        }
    }
}
