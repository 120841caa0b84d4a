namespace RALNOFEN.Data
{
    /// <summary>
    /// The program's name and version as logs record them.
    /// </summary>
    public static class ApplicationData
    {
        public static string Name => UnityEngine.Application.productName;

        public static string Version => UnityEngine.Application.version;
    }
}
