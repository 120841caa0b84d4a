namespace Stimuli
{
    /// <summary>
    /// The look a UFOV, MOT, CoreSpan or CoreNBack stage is given; each stage lists the members it
    /// offers. WIRCS and ADHD are the CoreSpan and CoreNBack stages' names of the same skins.
    /// </summary>
    public enum SkinType
    {
        Default,
        Wircs,
        Adhd,
        WIRCS = Wircs,
        ADHD = Adhd
    }
}
