using RALNOFEN.Parameters;

namespace NewMNRead{
    /// <summary>
    /// A choice of how the sentence is drawn from trial to trial (font size and its decrease),
    /// picked in the stage's editor and handed on to the dataset.
    /// </summary>
    public interface INewMNReadStimulusDisplayOptions : IPropertyGroup
    {
    }
}
