using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.StageInfoOptions.StimOptions
{
    /// <summary>
    /// How a stage shows its stimulus images and labels; chosen in the stage's settings.
    /// </summary>
    public interface ISimpleStimulusResponseStimulusOptions : IPropertyGroup
    {
    }

    /// <summary>
    /// Base of the stimulus option choices.
    /// </summary>
    public abstract class SimpleStimulusResponseStimOptionsBase : CommonPropertyGroup, ISimpleStimulusResponseStimulusOptions
    {
    }

    /// <summary>
    /// The prefab's own layout: the image keeps its rect and its backdrop is fitted around it.
    /// </summary>
    [PropertyChoiceTitle("Default Stimulus Options")]
    public class SimpleStimulusResponseDefaultStimOptions : SimpleStimulusResponseStimOptionsBase
    {
    }

    /// <summary>
    /// Sizes in screen pixels and offsets in rect units for the image, its backdrop and the label,
    /// and the camera's background colour as hex ("#RRGGBB" or "RRGGBB").
    /// </summary>
    [PropertyChoiceTitle("Custom Stimulus Options")]
    [StringFieldDisplay("CameraBackgroundHex", "Camera Background Colour (hex)", "#000000")]
    [IntFieldDisplay("ImageWidth", "Image Width", 275, minValue: 1)]
    [IntFieldDisplay("ImageHeight", "Image Height", 275, minValue: 1)]
    [IntFieldDisplay("ImageXOffset", "Image X Offset", 0)]
    [IntFieldDisplay("ImageYOffset", "Image Y Offset", 0)]
    [IntFieldDisplay("TextXOffset", "Text X Offset", 0)]
    [IntFieldDisplay("TextYOffset", "Text Y Offset", 0)]
    [StringFieldDisplay("ImageBackgroundHex", "Image Background Colour (hex)", "#FFFFFF")]
    [IntFieldDisplay("ImageBackgroundXMargin", "Image Background X Margin", 100, minValue: 0)]
    [IntFieldDisplay("ImageBackgroundYMargin", "Image Background Y Margin", 100, minValue: 0)]
    public class SimpleStimulusResponseCustomStimOptions : SimpleStimulusResponseStimOptionsBase
    {
        [DisplayInputField("CameraBackgroundHex")]
        public string CameraBackgroundHex { get; set; }

        [DisplayInputField("ImageWidth")]
        public int ImageWidth { get; set; }

        [DisplayInputField("ImageHeight")]
        public int ImageHeight { get; set; }

        [DisplayInputField("ImageXOffset")]
        public int ImageXOffset { get; set; }

        [DisplayInputField("ImageYOffset")]
        public int ImageYOffset { get; set; }

        [DisplayInputField("TextXOffset")]
        public int TextXOffset { get; set; }

        [DisplayInputField("TextYOffset")]
        public int TextYOffset { get; set; }

        [DisplayInputField("ImageBackgroundHex")]
        public string ImageBackgroundHex { get; set; }

        [DisplayInputField("ImageBackgroundXMargin")]
        public int ImageBackgroundXMargin { get; set; }

        [DisplayInputField("ImageBackgroundYMargin")]
        public int ImageBackgroundYMargin { get; set; }
    }
}
