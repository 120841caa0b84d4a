namespace DorbeDex.Garrerix.UI
{
    /// <summary>The colour of the progress ring; Dynamic follows the progress along its gradient.</summary>
    public enum ProgressColor
    {
        Red,
        Green,
        Yellow,
        Hidden,
        Dynamic
    }
}
