/*
 * Adds image width and height fields (default 275, minimum 1) to the stimulus options, and the
 * stimulus view scales its image panel so it spans that many screen pixels.
 */
using RALNOFEN.Parameters;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;

namespace MatchToSample
{
    /// <summary>
    /// Stim options for matching to sample
    /// </summary>
    [PropertyChoiceTitle("Custom Stimulus Options")]
    [IntFieldDisplay("ImageWidth", "Image Width", 275, minValue:1)]
    [IntFieldDisplay("ImageHeight", "Image Height", 275, minValue:1)]
    public class MatchToSampleCustomStimOptions : SimpleStimulusResponseStimOptionsBase
    {
        [DisplayInputField("ImageWidth")]
        public int ImageWidth { get; set; }
        [DisplayInputField("ImageHeight")]
        public int ImageHeight { get; set; }
    }
}
