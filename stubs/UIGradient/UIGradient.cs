// Stand-in for the UIGradient package: a UI mesh effect that tints a Graphic with a gradient.
using UnityEngine;

/// <summary>
/// Gradient tint of a UI graphic. No rendering here: it keeps the settings a style applies.
/// </summary>
public class UIGradient : MonoBehaviour
{
    public enum Type
    {
        None,
        Horizontal,
        Vertical,
        Diamond
    }

    public enum Blend
    {
        Override,
        Add,
        Multiply
    }

    public Type GradientType { get; set; }
    public Blend BlendMode { get; set; } = Blend.Multiply;
    public bool ModifyVertices { get; set; } = true;
    public float Offset { get; set; }
    public float Zoom { get; set; } = 1f;
    public Gradient EffectGradient { get; set; }
}
