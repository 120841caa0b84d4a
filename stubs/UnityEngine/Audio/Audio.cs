// Stand-in for Unity audio: AudioClip (keeps samples), AudioSource (plays for the clip's length of simulated time), AudioListener, AudioSettings, AudioMixer.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public enum AudioDataLoadState { Unloaded, Loading, Loaded, Failed }
    public enum AudioClipLoadType { DecompressOnLoad, CompressedInMemory, Streaming }
    public enum AudioType { UNKNOWN = 0, ACC = 1, AIFF = 2, IT = 10, MOD = 12, MPEG = 13, OGGVORBIS = 14, S3M = 17, WAV = 20, XM = 21, XMA = 22, VAG = 23, AUDIOQUEUE = 24 }
    public enum AudioRolloffMode { Logarithmic, Linear, Custom }
    public enum AudioSpeakerMode { Mono = 1, Stereo = 2, Quad = 3, Surround = 4, Mode5point1 = 5, Mode7point1 = 6, Prologic = 7 }
    public enum AudioVelocityUpdateMode { Auto, Fixed, Dynamic }
    public enum FFTWindow { Rectangular, Triangle, Hamming, Hanning, Blackman, BlackmanHarris }

    public sealed partial class AudioClip : Object
    {
        float[] m_Data;
        public delegate void PCMReaderCallback(float[] data);
        public delegate void PCMSetPositionCallback(int position);
        PCMReaderCallback m_Reader;

        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;
        /// <summary>
        /// Every clip reports itself loaded, decompressed and preloaded, and the load calls do
        /// nothing but return true; Unity reports each clip's real load state.
        /// </summary>
        public bool loadInBackground => false;
        public AudioDataLoadState loadState => AudioDataLoadState.Loaded;
        public AudioClipLoadType loadType => AudioClipLoadType.DecompressOnLoad;
        public bool preloadAudioData => true;
        public bool ambisonic => false;
        public bool LoadAudioData() => true;
        public bool UnloadAudioData() => true;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) => Create(name, lengthSamples, channels, frequency, stream, null, null);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback) => Create(name, lengthSamples, channels, frequency, stream, pcmreadercallback, null);
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream, PCMReaderCallback pcmreadercallback, PCMSetPositionCallback pcmsetpositioncallback)
        {
            if (channels <= 0) throw new ArgumentException("Number of channels in AudioClip must be greater than zero.");
            if (frequency <= 0) throw new ArgumentException("Frequency in AudioClip must be greater than zero.");
            var c = new AudioClip { m_Name = name ?? "", samples = Math.Max(0, lengthSamples), channels = channels, frequency = frequency, m_Reader = pcmreadercallback };
            c.m_Data = new float[c.samples * channels];
            // A streamed clip's reader is kept but never called, unlike Unity, which calls it for
            // data as the clip plays; the position callback is dropped.
            if (pcmreadercallback != null && !stream) pcmreadercallback(c.m_Data);
            return c;
        }
        /// <summary>Writes interleaved samples at offsetSamples (per channel frame).</summary>
        public bool SetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length && m_Data.Length > 0; i++) m_Data[(start + i) % m_Data.Length] = data[i];
            return true;
        }
        public bool GetData(float[] data, int offsetSamples)
        {
            if (data == null) return false;
            int start = offsetSamples * channels;
            for (int i = 0; i < data.Length; i++) data[i] = m_Data.Length == 0 ? 0 : m_Data[(start + i) % m_Data.Length];
            return true;
        }

        /// <summary>Reads a PCM WAV file's samples; other formats give a silent one-second clip.</summary>
        internal static AudioClip FromFile(string file, string name)
        {
            try
            {
                var b = File.ReadAllBytes(file);
                if (b.Length > 44 && b[0] == 'R' && b[1] == 'I' && b[2] == 'F' && b[3] == 'F')
                {
                    int pos = 12, ch = 1, rate = 44100, bits = 16, fmt = 1;
                    while (pos + 8 <= b.Length)
                    {
                        string id = System.Text.Encoding.ASCII.GetString(b, pos, 4); int size = BitConverter.ToInt32(b, pos + 4);
                        if (id == "fmt ") { fmt = BitConverter.ToInt16(b, pos + 8); ch = BitConverter.ToInt16(b, pos + 10); rate = BitConverter.ToInt32(b, pos + 12); bits = BitConverter.ToInt16(b, pos + 22); }
                        else if (id == "data")
                        {
                            size = Math.Min(size, b.Length - pos - 8); int bps = bits / 8; int n = size / bps;
                            var data = new float[n];
                            for (int i = 0; i < n; i++)
                            {
                                int o = pos + 8 + i * bps;
                                data[i] = fmt == 3 && bits == 32 ? BitConverter.ToSingle(b, o)
                                    : bits == 16 ? BitConverter.ToInt16(b, o) / 32768f
                                    : bits == 8 ? (b[o] - 128) / 128f
                                    : bits == 24 ? ((b[o] | (b[o + 1] << 8) | ((sbyte)b[o + 2] << 16))) / 8388608f
                                    : BitConverter.ToInt32(b, o) / 2147483648f;
                            }
                            var clip = Create(name, n / ch, ch, rate, false); clip.SetData(data, 0); return clip;
                        }
                        pos += 8 + size + (size & 1);
                    }
                }
            }
            catch (Exception e) { Debug.LogWarning("AudioClip " + file + ": " + e.Message); }
            return Create(name, 44100, 1, 44100, false);
        }
    }

    /// <summary>Plays nothing audible: a clip counts as playing for its length of simulated time (looping ones until stopped).</summary>
    public partial class AudioSource : Behaviour
    {
        double m_StartTime = -1; float m_PausedAt = -1; bool m_Playing;
        readonly List<(AudioClip clip, double end)> m_OneShots = new List<(AudioClip, double)>();
        [SerializeField] AudioClip m_audioClip;
        [SerializeField] float m_Volume = 1f, m_Pitch = 1f;
        [SerializeField] bool m_Loop, m_Mute, m_PlayOnAwake = true;
        public AudioClip clip { get => m_audioClip; set => m_audioClip = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public bool mute { get => m_Mute; set => m_Mute = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public float spatialBlend { get; set; }
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public bool ignoreListenerPause { get; set; }
        public bool ignoreListenerVolume { get; set; }
        public bool bypassEffects { get; set; }
        public bool spatialize { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;
        public float dopplerLevel { get; set; } = 1f;
        public AudioRolloffMode rolloffMode { get; set; }
        public Audio.AudioMixerGroup outputAudioMixerGroup { get; set; }

        static double Now => AudioSettings.dspTime;
        float Rate => Math.Max(0.0001f, Math.Abs(pitch));
        public float time
        {
            get
            {
                if (clip == null) return 0f;
                if (m_PausedAt >= 0) return m_PausedAt;
                if (!m_Playing) return 0f;
                double t = (Now - m_StartTime) * Rate;
                return loop && clip.length > 0 ? (float)(t % clip.length) : (float)Math.Min(t, clip.length);
            }
            set { if (m_Playing) m_StartTime = Now - value / Rate; else if (m_PausedAt >= 0) m_PausedAt = value; }
        }
        public int timeSamples { get => clip == null ? 0 : (int)(time * clip.frequency); set { if (clip != null) time = (float)value / clip.frequency; } }
        public bool isPlaying
        {
            get
            {
                if (!isActiveAndEnabled) return false;
                m_OneShots.RemoveAll(o => o.end <= Now);
                if (m_OneShots.Count > 0) return true;
                if (!m_Playing || clip == null) return false;
                if (loop) return true;
                if ((Now - m_StartTime) * Rate >= clip.length) m_Playing = false;
                return m_Playing;
            }
        }
        public void Play() { m_Playing = clip != null; m_PausedAt = -1; m_StartTime = Now; }
        public void Play(ulong delay) => PlayDelayed(delay / 44100f);
        public void PlayDelayed(float delay) { Play(); m_StartTime = Now + delay; }
        public void PlayScheduled(double dspTime) { Play(); m_StartTime = Math.Max(Now, dspTime); }
        /// <summary>
        /// Does nothing here, so a scheduled clip runs on for its full length; Unity stops it at
        /// the given DSP time.
        /// </summary>
        public void SetScheduledEndTime(double dspTime) { }
        public void Stop() { m_Playing = false; m_PausedAt = -1; m_OneShots.Clear(); }
        public void Pause() { if (m_Playing) { m_PausedAt = time; m_Playing = false; } }
        public void UnPause() { if (m_PausedAt >= 0) { var t = m_PausedAt; m_PausedAt = -1; m_Playing = true; m_StartTime = Now - t / Rate; } }
        public void PlayOneShot(AudioClip c) => PlayOneShot(c, 1f);
        public void PlayOneShot(AudioClip c, float volumeScale) { if (c != null) m_OneShots.Add((c, Now + c.length / Rate)); }
        /// <summary>
        /// Does nothing in this stub, unlike Unity, which makes a temporary object with an
        /// AudioSource at the point and plays the clip there.
        /// </summary>
        public static void PlayClipAtPoint(AudioClip c, Vector3 position) { }
        public static void PlayClipAtPoint(AudioClip c, Vector3 position, float volume) { }
        /// <summary>
        /// Always fills zeros, since nothing is mixed here; Unity gives the samples the source is
        /// currently outputting.
        /// </summary>
        public void GetOutputData(float[] samples, int channel) { Array.Clear(samples, 0, samples.Length); }
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window) { Array.Clear(samples, 0, samples.Length); }

    }

    public partial class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
        public static bool pause { get; set; }
        public static void GetOutputData(float[] samples, int channel) => Array.Clear(samples, 0, samples.Length);
        public static void GetSpectrumData(float[] samples, int channel, FFTWindow window) => Array.Clear(samples, 0, samples.Length);
    }

    public partial struct AudioConfiguration
    {
        public AudioSpeakerMode speakerMode; public int dspBufferSize; public int sampleRate; public int numRealVoices; public int numVirtualVoices;
    }

    public sealed partial class AudioSettings
    {
        public static int outputSampleRate { get; set; } = 44100;
        public static AudioSpeakerMode driverCapabilities => AudioSpeakerMode.Stereo;
        public static AudioSpeakerMode speakerMode { get; set; } = AudioSpeakerMode.Stereo;
        /// <summary>The audio clock: simulated unscaled time.</summary>
        public static double dspTime => Time.s_Unscaled;
        static AudioConfiguration s_Config = new AudioConfiguration { speakerMode = AudioSpeakerMode.Stereo, dspBufferSize = 1024, sampleRate = 44100, numRealVoices = 32, numVirtualVoices = 512 };
        public static AudioConfiguration GetConfiguration() { s_Config.sampleRate = outputSampleRate; return s_Config; }
        public static bool Reset(AudioConfiguration config) { s_Config = config; outputSampleRate = config.sampleRate; OnAudioConfigurationChanged?.Invoke(true); return true; }
        public static void GetDSPBufferSize(out int bufferLength, out int numBuffers) { bufferLength = s_Config.dspBufferSize; numBuffers = 4; }
        public delegate void AudioConfigurationChangeHandler(bool deviceWasChanged);
        public static event AudioConfigurationChangeHandler OnAudioConfigurationChanged;
    }
}

namespace UnityEngine.Audio
{
    /// <summary>A mixer that keeps its exposed parameters.</summary>
    public partial class AudioMixer : Object
    {
        readonly Dictionary<string, float> m_Params = new Dictionary<string, float>();
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        /// <summary>
        /// Accepts any name and returns true; Unity returns false when the mixer exposes no
        /// parameter of that name.
        /// </summary>
        public bool SetFloat(string name, float value) { m_Params[name] = value; return true; }
        public bool GetFloat(string name, out float value) => m_Params.TryGetValue(name, out value);
        public bool ClearFloat(string name) => m_Params.Remove(name);
        /// <summary>
        /// Always gives one new group named by subPath, unlike Unity, which searches the mixer and
        /// may return none.
        /// </summary>
        public AudioMixerGroup[] FindMatchingGroups(string subPath) => new[] { new AudioMixerGroup { name = subPath ?? "Master", audioMixer = this } };
        /// <summary>
        /// Makes a new snapshot for any name, where Unity returns null if the mixer has no snapshot
        /// of that name.
        /// </summary>
        public AudioMixerSnapshot FindSnapshot(string name) => new AudioMixerSnapshot { name = name, audioMixer = this };
        /// <summary>
        /// Does nothing here; Unity blends the mixer toward the weighted snapshots over
        /// timeToReach.
        /// </summary>
        public void TransitionToSnapshots(AudioMixerSnapshot[] snapshots, float[] weights, float timeToReach) { }
    }
    public partial class AudioMixerGroup : Object { public AudioMixer audioMixer { get; set; } }
    public partial class AudioMixerSnapshot : Object { public AudioMixer audioMixer { get; set; } public void TransitionTo(float timeToReach) { } }
}
