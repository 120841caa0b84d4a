namespace Lameback
{
    /// <summary>
    /// What an n-back stimulus is to the one n places before it: a target (the same), a lure (the
    /// same as one a place nearer or further back) or a non-target. MAX marks no stimulus.
    /// </summary>
    public enum StimulusType
    {
        Target,
        Lure,
        NonTarget,
        MAX
    }
}
