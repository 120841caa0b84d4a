using RALNOFEN.Audio;
using UnityEngine;

namespace SimpleStimulusResponse.Task.AssetSource.Resources
{
    /// <summary>
    /// One thing a stimulus item can show or play: a label, an image, a sound or a video.
    /// </summary>
    public interface ISimpleStimulusResponseResource
    {
        string Id { get; }
    }

    /// <summary>
    /// A word, under the key the trials json names it by; without a key, the word is its own key.
    /// </summary>
    public class SimpleStimulusResponseLabelResource : ISimpleStimulusResponseResource
    {
        public string Id { get; }
        public string Label { get; }

        public SimpleStimulusResponseLabelResource(string label) : this(label, label) { }

        public SimpleStimulusResponseLabelResource(string id, string label)
        {
            Id = id;
            Label = label;
        }
    }

    /// <summary>
    /// A loaded image's texture.
    /// </summary>
    public class SimpleStimulusResponseImageHandle
    {
        public Texture2D Texture { get; }

        public SimpleStimulusResponseImageHandle(Texture2D texture)
        {
            Texture = texture;
        }
    }

    public class SimpleStimulusResponseImageResource : ISimpleStimulusResponseResource
    {
        public string Id { get; }
        public SimpleStimulusResponseImageHandle ImageHandle { get; }

        public SimpleStimulusResponseImageResource(string id, Texture2D texture)
        {
            Id = id;
            ImageHandle = new SimpleStimulusResponseImageHandle(texture);
        }
    }

    /// <summary>
    /// A sound as a stream, rewound before each play.
    /// </summary>
    public class SimpleStimulusResponseAudioResource : ISimpleStimulusResponseResource
    {
        public string Id { get; }
        public IBGCStream Audio { get; }

        public SimpleStimulusResponseAudioResource(string id, IBGCStream audio)
        {
            Id = id;
            Audio = audio;
        }
    }

    /// <summary>
    /// A video file, relative to the StreamingAssets folder.
    /// </summary>
    public class SimpleStimulusResponseVideoResource : ISimpleStimulusResponseResource
    {
        public string Id { get; }
        public string VideoPath { get; }

        public SimpleStimulusResponseVideoResource(string id, string videoPath)
        {
            Id = id;
            VideoPath = videoPath;
        }
    }
}
