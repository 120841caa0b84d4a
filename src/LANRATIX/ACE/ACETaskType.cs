namespace LANRATIX.ACE
{
    /// <summary>
    /// The ACE tasks; ToPresentationName gives each its name on screen.
    /// </summary>
    public enum ACETaskType
    {
        SunAndMoonTask = 0,
        TriangleTraceTask,
        UFOTask
    }
}
