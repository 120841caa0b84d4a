// Stand-in for Unity's Microphone: one device that hears only silence; a recording is a silent clip of the asked length, filled in simulated time.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// One microphone, "Stand-in Microphone" (a null or empty name picks it). Start gives a clip of
    /// lengthSec seconds that stays silent; the recording runs for that long in simulated time
    /// (or on, wrapping, when looped) until End.
    /// </summary>
    public sealed partial class Microphone
    {
        const string Device = "Stand-in Microphone";

        sealed class Recording { public AudioClip clip; public double start; public bool loop; }
        static readonly Dictionary<string, Recording> s_Recordings = new Dictionary<string, Recording>();

        public static string[] devices => new[] { Device };

        static string Name(string deviceName) => string.IsNullOrEmpty(deviceName) ? Device : deviceName;

        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency)
        {
            if (Name(deviceName) != Device) { Debug.LogError("Microphone: no device named " + deviceName); return null; }
            if (lengthSec <= 0) { Debug.LogError("Microphone: length of the recording must be at least one second."); return null; }
            var clip = AudioClip.Create("Microphone", lengthSec * frequency, 1, frequency, false);
            s_Recordings[Device] = new Recording { clip = clip, start = Time.s_Unscaled, loop = loop };
            return clip;
        }

        public static void End(string deviceName) => s_Recordings.Remove(Name(deviceName));

        public static bool IsRecording(string deviceName) =>
            s_Recordings.TryGetValue(Name(deviceName), out var r) && (r.loop || Elapsed(r) < r.clip.samples);

        /// <summary>The sample the recording has reached in its clip; 0 when none runs.</summary>
        public static int GetPosition(string deviceName)
        {
            if (!s_Recordings.TryGetValue(Name(deviceName), out var r) || r.clip.samples == 0) return 0;
            long elapsed = Elapsed(r);
            return r.loop ? (int)(elapsed % r.clip.samples) : (int)System.Math.Min(elapsed, r.clip.samples);
        }

        static long Elapsed(Recording r) => (long)((Time.s_Unscaled - r.start) * r.clip.frequency);

        /// <summary>Any frequency (0 and 0, as Unity reports for such devices).</summary>
        public static void GetDeviceCaps(string deviceName, out int minFreq, out int maxFreq) { minFreq = 0; maxFreq = 0; }
    }
}
