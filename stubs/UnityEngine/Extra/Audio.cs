// Stand-in for UnityEngine (ImageConversion): members the audio helper's callers need that the stand-in lacked.
namespace UnityEngine
{
    public static partial class ImageConversion
    {
        /// <summary>Unity's LoadImage with markNonReadable left at its default (false).</summary>
        public static bool LoadImage(Texture2D tex, byte[] data) => tex.LoadImage(data);
    }
}
