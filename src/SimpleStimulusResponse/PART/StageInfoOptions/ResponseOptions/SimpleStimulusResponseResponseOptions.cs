using RALNOFEN.Parameters;

namespace SimpleStimulusResponse.PART.StageInfoOptions.ResponseOptions
{
    /// <summary>
    /// How a stage lays out its response buttons; chosen in the stage's settings.
    /// </summary>
    public interface ISimpleStimulusResponseResponseOptions : IPropertyGroup
    {
    }

    /// <summary>
    /// The prefab's own button layout.
    /// </summary>
    [PropertyChoiceTitle("Default Response Options")]
    public class SimpleStimulusResponseDefaultResponseOptions : CommonPropertyGroup, ISimpleStimulusResponseResponseOptions
    {
    }
}
