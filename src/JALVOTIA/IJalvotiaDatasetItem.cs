namespace JALVOTIA
{
    /// <summary>
    /// One trial of a JalvotiaDataset; each task's dataset item carries its own fields.
    /// </summary>
    public interface IJalvotiaDatasetItem
    {
    }
}
