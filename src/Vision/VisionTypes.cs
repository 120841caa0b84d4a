namespace Vision
{
    /// <summary>
    /// The contour shape hidden among the gabors. Max_ContourClass is the end marker the stage
    /// dropdowns count up to.
    /// </summary>
    public enum ContourClass
    {
        Circle_General = 0,
        Max_ContourClass
    }

    /// <summary>
    /// The contour property the staircase adapts. Bumpiness and Distance converge upwards, Count
    /// downwards.
    /// </summary>
    public enum ContourAdaptiveParameter
    {
        None = 0,
        Bumpiness,
        Distance,
        Count,
        Max_ContourAdaptiveParameter
    }

    /// <summary>What is drawn anew between trials.</summary>
    public enum ContourRegeneration
    {
        None = 0,
        Orientation,
        Max_ContourRegeneration
    }

    /// <summary>
    /// Medals from a miss up to gold. A miss earns no medal, so Miss is NONE under another name.
    /// </summary>
    public enum Medal
    {
        NONE = 0,
        Miss = NONE,
        Bronze = 1,
        Silver = 2,
        Gold = 3,
        MAX
    }

    public static class ContourClassSerialization
    {
        public static string ToSerializationString(this ContourClass contour) => contour.ToString();
    }

    public static class ContourAdaptiveParameterSerialization
    {
        public static string ToSerializationString(this ContourAdaptiveParameter parameter) => parameter.ToString();
    }

    public static class ContourRegenerationSerialization
    {
        public static string ToSerializationString(this ContourRegeneration regeneration) => regeneration.ToString();
    }
}
