namespace JALVOTIA
{
    /// <summary>
    /// The Muri button under the name the Jalvotia styles use: JalvotiaButtonStyleObserver copies a
    /// JalvotiaButtonStyle onto its images, text and colours.
    /// </summary>
    public class JalvotiaButton : MuriButton
    {
    }
}
