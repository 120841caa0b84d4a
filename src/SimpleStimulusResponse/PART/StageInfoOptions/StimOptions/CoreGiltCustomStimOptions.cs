using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.StageInfoOptions.StimOptions
{
    /// <summary>
    /// A hand-set size of the Core Gilt letter picture, in rect units, applied by
    /// CoreGilt.CoreGiltStimulusView.
    /// </summary>
    [PropertyChoiceTitle("Custom Stimulus Options")]
    [IntFieldDisplay("ImageWidth", "Image Width", 300, minValue: 1)]
    [IntFieldDisplay("ImageHeight", "Image Height", 300, minValue: 1)]
    public class CoreGiltCustomStimOptions : SimpleStimulusResponseStimOptionsBase
    {
        [DisplayInputField("ImageWidth")]
        public int ImageWidth { get; set; }

        [DisplayInputField("ImageHeight")]
        public int ImageHeight { get; set; }
    }
}
