namespace EFMat
{
/// <summary>
/// The task's intro screen: an info view (title, body, tip, continue button) over the intro
/// elements.
/// </summary>
public class EFmatTaskIntroView : EFMatInfoView
{
}

public class EFmatTaskIntroViewElements : EFMatInfoViewElements
{
}
}
