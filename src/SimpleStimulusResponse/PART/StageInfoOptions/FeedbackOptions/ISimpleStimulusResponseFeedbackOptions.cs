using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.StageInfoOptions.FeedbackOptions
{
    /// <summary>
    /// A stage's feedback choice, handed to the views with each trial's feedback properties.
    /// </summary>
    public interface ISimpleStimulusResponseFeedbackOptions : IPropertyGroup
    {
    }
}
