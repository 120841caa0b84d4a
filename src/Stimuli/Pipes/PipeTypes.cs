namespace Stimuli.Pipes
{
    /// <summary>
    /// A pipe piece by the two sides it joins: Left, Right, Top, Bottom.
    /// </summary>
    public enum PipeType
    {
        LR = 0,
        LT,
        LB,
        RT,
        RB,
        TB
    }

    /// <summary>
    /// How a cell shows its pipe: not yet revealed, turned away from its place by 90, 180 or 270
    /// degrees (clockwise), or in place.
    /// </summary>
    public enum PipeState
    {
        Unrevealed = 0,
        Rotated90,
        Rotated180,
        Rotated270,
        Correct
    }

    /// <summary>
    /// Where a round's board comes from: a random board, or the stored boards of the colocated
    /// (first half) or separated (second half) set; past the stored boards, random ones.
    /// </summary>
    public enum BoardGenerationType
    {
        Simple = 0,
        Colocated,
        Separated
    }
}
