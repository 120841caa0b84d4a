using System;
using UnityEngine;

namespace RALNOFEN.Audio
{
    /// <summary>
    /// Plays a stream through the AudioSource on its GameObject (one is added when missing). A
    /// finite stream is rendered into an AudioClip of its length; an endless one into a looping
    /// clip of LoopSeconds; with loop a finite clip repeats too. With disableWhenDone the component
    /// disables itself when playback ends, as Stop(true) does.
    /// </summary>
    public class RALNOFENClipPlayer : MonoBehaviour
    {
        public const float LoopSeconds = 10f;

        private AudioSource audioSource;
        private bool disableWhenDone;
        private bool started;

        public bool IsPlaying => audioSource != null && audioSource.isPlaying;

        private AudioSource Source
        {
            get
            {
                if (audioSource == null)
                {
                    audioSource = GetComponent<AudioSource>();
                    if (audioSource == null)
                        audioSource = gameObject.AddComponent<AudioSource>();
                }
                return audioSource;
            }
        }

        public void PlayStream(IBGCStream stream, bool disableWhenDone = true, bool loop = false)
        {
            if (stream == null)
            {
                Debug.LogError("PlayStream was given a null stream.");
                return;
            }
            Stop(false);
            this.disableWhenDone = disableWhenDone;
            enabled = true;

            bool endless = stream.ChannelSamples == int.MaxValue;
            float[] samples;
            if (endless)
            {
                samples = new float[stream.Channels * (int)(LoopSeconds * stream.SamplingRate)];
                int read = 0, got;
                while (read < samples.Length && (got = stream.Read(samples, read, samples.Length - read)) > 0) read += got;
            }
            else
            {
                samples = AudioMath.ReadAll(stream);
            }

            int frames = samples.Length / stream.Channels;
            if (frames == 0)
                return;
            AudioClip clip = AudioClip.Create("Stream", frames, stream.Channels, (int)stream.SamplingRate, false);
            clip.SetData(samples, 0);
            AudioSource source = Source;
            source.loop = endless || loop;
            source.clip = clip;
            source.Play();
            started = true;
        }

        public void Stop(bool disable = true)
        {
            if (audioSource != null && audioSource.isPlaying)
                audioSource.Stop();
            started = false;
            if (disable)
                enabled = false;
        }

        /// <summary>Stops and forgets the current stream.</summary>
        public void Clear()
        {
            Stop(false);
            if (audioSource != null)
                audioSource.clip = null;
        }

        private void Update()
        {
            if (started && !IsPlaying)
            {
                started = false;
                if (disableWhenDone)
                    enabled = false;
            }
        }
    }

    /// <summary>The player under the framework's other name.</summary>
    public class BGCClipPlayer : RALNOFENClipPlayer
    {
    }
}
