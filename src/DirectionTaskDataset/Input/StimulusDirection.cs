namespace DirectionTaskDataset.Input
{
    /// <summary>
    /// A trial's direction. The response buttons send these values as ints (up 0, right 1,
    /// down 2, left 3); None is no direction (a timeout).
    /// </summary>
    public enum StimulusDirection
    {
        None = -1,
        Up = 0,
        Right = 1,
        Down = 2,
        Left = 3
    }
}
