namespace CoreSequence
{
    /// <summary>
    /// A empty step that only serves as a place holder and does nothing (i.e. not even notify sub handlers).
    /// Useful for sequence building.
    /// </summary>
    public class EmptyStep : BaseSequenceStep, IHideElementProviderStep
    {
    }
}
