namespace RALNOFEN.DataStructures.Generic.Random
{
    // DigitSequenceLibrary names these two by aliases and uses nothing from them.

    /// <summary>Helpers for drawing random sequences.</summary>
    public static class RandomGenerationExtensions
    {
    }

    /// <summary>How drawn values are grouped.</summary>
    public enum GenerationGrouping
    {
    }
}
