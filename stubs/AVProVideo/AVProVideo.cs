// Stand-in for the AVPro Video package (RenderHeads.Media.AVProVideo): a media player that opens and plays a file on simulated time, and its uGUI display.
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

        public string GetResolvedFullPath()
        {
            switch (PathType)
            {
                case MediaPathType.RelativeToStreamingAssetsFolder: return System.IO.Path.Combine(Application.streamingAssetsPath, Path);
                case MediaPathType.RelativeToDataFolder: return System.IO.Path.Combine(Application.dataPath, Path);
                case MediaPathType.RelativeToPersistentDataFolder: return System.IO.Path.Combine(Application.persistentDataPath, Path);
                default: return Path;
            }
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
        public MediaPlayer Player;
    }
}
