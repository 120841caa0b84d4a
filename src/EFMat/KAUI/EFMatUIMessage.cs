namespace KAUI
{
/// <summary>
/// A UI message about one of the app's message subjects.
/// </summary>
public class EFMatUIMessage<TSubject>
{
}
}
