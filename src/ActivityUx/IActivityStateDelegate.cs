namespace ActivityUx
{
    /// <summary>
    /// An activity that keeps the state shared by the activities in its group; the group hands it to each activity it begins.
    /// </summary>
    public interface IActivityStateDelegate
    {
    }
}
