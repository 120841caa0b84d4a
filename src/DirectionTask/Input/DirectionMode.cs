namespace DirectionTask.Input
{
    /// <summary>
    /// The pair of directions a stage asks about; None offers no direction. The runner indexes its
    /// obstacle prefabs by this value.
    /// </summary>
    public enum DirectionMode
    {
        UpDown = 0,
        LeftRight = 1,
        None = 2
    }
}
