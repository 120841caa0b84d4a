namespace EFMat
{
/// <summary>
/// The subjects of the app's UI messages (KAUI.EFMatUIMessage).
/// </summary>
public enum EFMatAppMessageSubject
{
}
}
