namespace DirectionTask.Input
{
    /// <summary>
    /// How a direction is answered: a tap on a direction button, a swipe of the drag item, or the
    /// arrow keys.
    /// </summary>
    public enum InputMode
    {
        Tap = 0,
        Swipe = 1,
        KeyboardArrows = 2
    }
}
