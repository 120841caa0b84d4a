using RALNOFEN.Parameters;
using UnityEngine;

namespace ForagingTask
{
    /// <summary>
    /// How loud a foraging line plays its word (or its noise) at a point along the line: progress
    /// is 0 where the line leaves the safe zone and 1 at its far end.
    /// </summary>
    [PropertyGroupTitle("Foraging Filter")]
    public abstract class ForagingFilter : CommonPropertyGroup
    {
        /// <summary>
        /// The linear volume (0..1) at that point of the line.
        /// </summary>
        public abstract float GetVolume(float progress);
    }

    /// <summary>
    /// The level changes evenly in dB from the line's start to its end: -20 dB at the start and 0
    /// dB at the end give 0.1 at the start and 0.32 (-10 dB) halfway.
    /// </summary>
    [PropertyChoiceTitle("Volume", nameof(ForagingFilterVolume))]
    [DoubleFieldDisplay("StartVolumeDB", "Volume at the line's start", 0, -80, 0, "dB")]
    [DoubleFieldDisplay("EndVolumeDB", "Volume at the line's end", 0, -80, 0, "dB")]
    public class ForagingFilterVolume : ForagingFilter
    {
        [DisplayInputField("StartVolumeDB")]
        public double StartVolumeDB { get; set; }

        [DisplayInputField("EndVolumeDB")]
        public double EndVolumeDB { get; set; }

        public override float GetVolume(float progress)
        {
            double db = StartVolumeDB + (EndVolumeDB - StartVolumeDB) * Mathf.Clamp01(progress);
            return Mathf.Clamp01(Mathf.Pow(10f, (float)db / 20f));
        }
    }
}
