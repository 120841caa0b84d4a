namespace DirectionTask
{
    /// <summary>
    /// The target directions the fixed-direction dropdowns offer; the values are those of
    /// StimulusDirection, which the dropdown stores.
    /// </summary>
    public enum SwipeTargetDirection
    {
        Up = DirectionTaskDataset.Input.StimulusDirection.Up,
        Right = DirectionTaskDataset.Input.StimulusDirection.Right,
        Down = DirectionTaskDataset.Input.StimulusDirection.Down,
        Left = DirectionTaskDataset.Input.StimulusDirection.Left
    }

    public static class SwipeTargetDirectionExtensions
    {
        public static string ToDisplayName(this SwipeTargetDirection direction)
        {
            switch (direction)
            {
                case SwipeTargetDirection.Up: return "Up";
                case SwipeTargetDirection.Right: return "Right";
                case SwipeTargetDirection.Down: return "Down";
                case SwipeTargetDirection.Left: return "Left";
                default: return direction.ToString();
            }
        }
    }
}
