namespace RALNOFEN.Utility
{
    /// <summary>
    /// General helpers imported with "using static". NeoCorsiBlocksEngine imports it; nothing it
    /// calls is missing from the BCL and the project's own classes, so it holds no members yet.
    /// </summary>
    public static class ExtensionMethods
    {
    }
}
