/*
 * Drives a shader-drawn Gabor patch on a UI Image by writing stimulus parameters into material
 * floats. The first SetFeatures call swaps in a per-instance copy of the material, so later writes
 * do not reach other Images sharing the original. Each SetFeatures call also draws a fresh dither
 * seed. The property getters and setters read and write whatever material the Image currently
 * holds and do not make that copy themselves.
 */
using UnityEngine;
using UnityEngine.UI;
using Unity.Profiling;

[RequireComponent(typeof(Image))]
[RequireComponent(typeof(RectTransform))]
public class Gabor : VisualStimulus
{
    public override ObjectType ObjectType => ObjectType.Target;

    private Image _image;
    /// <summary>
    /// Looked up on first access and cached for later calls.
    /// </summary>
    public override Image Image => _image ??= GetComponent<Image>();

    /// <summary>
    /// Shader property names; each must match a property on the Image material's shader.
    /// </summary>
    private static class MaterialKeys
    {
        public const string SpatialFrequency = "_SpatialFrequency";
        public const string Contrast = "_Contrast";
        public const string Orientation = "_Orientation";
        public const string Offset = "_Offset";
        public const string Dither = "_Dither";
        public const string DitherSeed = "_DitherSeed";
    }

    private bool initialized = false;
    private void Initialize()
    {
        if (!initialized)
        {
            // The copy is created only once per instance, guarded by the initialized flag.
            var mat = Instantiate(Image.material);
            Image.material = mat;

            // The seed is in the 0 to 1 range from Random.value; SetFeatures overwrites it on
            // every call anyway.
            mat.SetFloat(MaterialKeys.DitherSeed, Random.value);
            initialized = true;
        }
    }

    public override void SetFeatures(float dither, float contrast, float orientation, float offset, float spatialFrequency)
    {
        Initialize();

        // A new seed on each call gives every presentation its own dither pattern.
        Image.material.SetFloat(MaterialKeys.DitherSeed, Random.value);
        Image.material.SetFloat(MaterialKeys.Dither, dither);
        Image.material.SetFloat(MaterialKeys.SpatialFrequency, spatialFrequency);
        Image.material.SetFloat(MaterialKeys.Contrast, contrast);
        Image.material.SetFloat(MaterialKeys.Orientation, orientation);
        Image.material.SetFloat(MaterialKeys.Offset, offset);
    }
    public override float SpatialFrequency
    {
        get => Image.material.GetFloat(MaterialKeys.SpatialFrequency);
        set => Image.material.SetFloat(MaterialKeys.SpatialFrequency, value);
    }
    public override float Contrast
    {
        get => Image.material.GetFloat(MaterialKeys.Contrast);
        set => Image.material.SetFloat(MaterialKeys.Contrast, value);
    }

    public override float Orientation
    {
        get => Image.material.GetFloat(MaterialKeys.Orientation);
        set => Image.material.SetFloat(MaterialKeys.Orientation, value);
    }

    public override float Offset
    {
        get => Image.material.GetFloat(MaterialKeys.Offset);
        set => Image.material.SetFloat(MaterialKeys.Offset, value);
    }

    public override float Dither
    {
        get => Image.material.GetFloat(MaterialKeys.Dither);
        set => Image.material.SetFloat(MaterialKeys.Dither, value);
    }

    /// <summary>
    /// Writes nothing to the log for this stimulus.
    /// </summary>
    public override void LogSpawn(GeneralPartLog log, int block, int trial)
    {
    }


}
