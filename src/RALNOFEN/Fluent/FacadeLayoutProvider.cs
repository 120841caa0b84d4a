namespace RALNOFEN.Fluent
{
    /// <summary>
    /// Home of the fluent layout helpers that views import statically; the views of this program
    /// call none of them.
    /// </summary>
    public static class FacadeLayoutProvider
    {
    }
}
