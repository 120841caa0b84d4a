namespace Serialization
{
    /// <summary>
    /// The folder a battery was loaded from, which decides where it is saved.
    /// </summary>
    public enum BatteryFolder
    {
        Standard,
        Custom,
        User
    }

    /// <summary>
    /// The outcome of saving a battery or an assessment.
    /// </summary>
    public enum SaveDataResult
    {
        SavedNew,
        Overwritten,
        OverwriteQuery,
        OverwriteLocked
    }
}
