namespace ActivityUx
{
    /// <summary>
    /// Timing of a presentation's transition in or out, in seconds.
    /// </summary>
    public interface ITransitionProperties
    {
        float delay     { get; set; }
        float duration  { get; set; }
    }
}
