namespace DorbeDex.Assessments.Enumerators
{
    /// <summary>
    /// An answer as signal detection names it: a target taken (TruePositive) or left
    /// (FalseNegative), a non-target taken (FalsePositive, a false alarm) or left (TrueNegative).
    /// </summary>
    public enum ResponseType
    {
        TruePositive,
        FalsePositive,
        FalseNegative,
        TrueNegative
    }
}
