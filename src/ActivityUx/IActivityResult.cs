namespace ActivityUx
{
    /// <summary>
    /// What an activity gives back when it is done.
    /// </summary>
    public interface IActivityResult
    {
    }
}
