using SimpleStimulusResponse.Task.AssetSource.Resources;

namespace SimpleStimulusResponse.Task.DataSource.ResponseData
{
    /// <summary>
    /// One possible answer of a trial, as the trials json lists it.
    /// </summary>
    public interface ISimpleStimulusResponseResponseData
    {
        string Id { get; }
        bool IsCorrect { get; }
    }

    /// <summary>
    /// A "multiple_choice" answer: a button labelled with the asset set's label for Id (or Id
    /// itself), optionally with the image ImageId. The item configurator fills the resources.
    /// </summary>
    public class SimpleStimulusResponseButtonResponseData : ISimpleStimulusResponseResponseData
    {
        public string Id { get; }
        public string ImageId { get; }
        public bool IsCorrect { get; }

        public SimpleStimulusResponseLabelResource LabelResource { get; set; }
        public SimpleStimulusResponseImageResource ImageResource { get; set; }

        public SimpleStimulusResponseButtonResponseData(string id, string imageId, bool correct)
        {
            Id = id;
            ImageId = imageId;
            IsCorrect = correct;
            LabelResource = new SimpleStimulusResponseLabelResource(id);
        }
    }

    /// <summary>
    /// A "keyboard_input" answer: pressing Key (a KeyCode name such as "T") gives this answer.
    /// </summary>
    public class SimpleStimulusResponseKeyboardResponseData : ISimpleStimulusResponseResponseData
    {
        public string Id { get; }
        public bool IsCorrect { get; }
        public string Key { get; }

        public SimpleStimulusResponseKeyboardResponseData(string id, bool correct, string key)
        {
            Id = id;
            IsCorrect = correct;
            Key = key;
        }
    }

    /// <summary>
    /// A "microphone_recording" answer: the participant speaks and ends with the done button. A
    /// recording has no wrong answer, so it counts as correct.
    /// </summary>
    public class SimpleStimulusResponseMicrophoneResponseData : ISimpleStimulusResponseResponseData
    {
        public string Id => "microphone_recording";
        public bool IsCorrect => true;
        public string DoneRecordingLabel { get; set; } = "Done";
    }
}
