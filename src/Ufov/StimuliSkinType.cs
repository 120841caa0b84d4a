namespace Stimuli
{
    /// <summary>
    /// The look a UFOV or MOT stage is given; each stage lists the members it offers.
    /// </summary>
    public enum SkinType
    {
        Default,
        Wircs,
        Adhd
    }
}
