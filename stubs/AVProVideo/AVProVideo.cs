// Stand-in for the AVPro Video package (RenderHeads.Media.AVProVideo): a media player that opens a file and keeps its playing state (no decoding), and its uGUI display.
using UnityEngine;
using UnityEngine.UI;

namespace RenderHeads.Media.AVProVideo
{
    public enum MediaPathType
    {
        AbsolutePathOrURL,
        RelativeToProjectFolder,
        RelativeToStreamingAssetsFolder,
        RelativeToDataFolder,
        RelativeToPersistentDataFolder
    }

    public class MediaPath
    {
        public string Path { get; }
        public MediaPathType PathType { get; }

        public MediaPath(string path, MediaPathType pathType)
        {
            Path = path;
            PathType = pathType;
        }
    }

    /// <summary>Holds the opened media; no decoding. Play and Stop set IsPlaying.</summary>
    public class MediaPlayer : MonoBehaviour
    {
        public MediaPath MediaPath { get; private set; }
        public bool IsPlaying { get; private set; }

        public bool OpenMedia(MediaPath path, bool autoPlay = true)
        {
            MediaPath = path;
            IsPlaying = autoPlay;
            return path != null;
        }

        public void Play() { if (MediaPath != null) IsPlaying = true; }
        public void Stop() { IsPlaying = false; }
    }

    /// <summary>Draws a MediaPlayer's frames on a canvas.</summary>
    public class DisplayUGUI : MaskableGraphic
    {
    }
}
