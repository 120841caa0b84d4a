using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// What a stimulus on screen stands for in a trial.
/// </summary>
public enum ObjectType
{
    Target
}

/// <summary>
/// A visual stimulus drawn by an Image whose material takes the grating features: dither,
/// contrast, orientation, phase offset and spatial frequency.
/// </summary>
public abstract class VisualStimulus : MonoBehaviour
{
    public abstract ObjectType ObjectType { get; }
    public abstract Image Image { get; }

    public abstract void SetFeatures(float dither, float contrast, float orientation, float offset, float spatialFrequency);

    public abstract float SpatialFrequency { get; set; }
    public abstract float Contrast { get; set; }
    public abstract float Orientation { get; set; }
    public abstract float Offset { get; set; }
    public abstract float Dither { get; set; }

    /// <summary>Writes the stimulus's features to the log when it appears.</summary>
    public abstract void LogSpawn(GeneralPartLog log, int block, int trial);
}
