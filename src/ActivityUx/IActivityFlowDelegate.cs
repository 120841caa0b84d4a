namespace ActivityUx
{
    /// <summary>
    /// An activity that steers the flow of the activities in its group; the group hands it to each activity it begins.
    /// </summary>
    public interface IActivityFlowDelegate
    {
    }
}
