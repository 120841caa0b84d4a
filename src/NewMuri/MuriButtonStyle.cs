/*
 * An editor-created asset that holds the look of a layered button. It covers a shadow, a highlight
 * and a face image, a text label, and a gradient effect, with colours for the normal, hover,
 * pressed and disabled states. The shown code only stores these values and applies none of them.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using GradientType = UIGradient.Type;

namespace NewMuri
{
[CreateAssetMenu(fileName = "MuriButtonStyle", menuName = "Assessment Assets/NewMuri/Style/Button", order = 1)]
public class MuriButtonStyle : ScriptableObject
{
    [Header("Image-Shadow")]
    public Sprite spriteShadow;
    [Header("Shared-Props")]
    public bool fillCenterShadow = true;
    public Image.Type typeShadow = Image.Type.Sliced;

    public Color colorShadow = Color.black;
    public Color colorShadowDisabled = Color.black;

    [Header("Image-Highlight")]
    public Sprite spriteHighlight;
    public Image.Type typeHighlight = Image.Type.Sliced;
    public Color colorHighlight = Color.white;
    public Color colorHighlightDisabled = Color.white;

    [Header("Image-Face")]
    public Sprite spriteFace;
    public Image.Type typeFace = Image.Type.Sliced;
    public Color colorFaceNormal = Color.white;
    public Color colorFaceHover = Color.white;
    public Color colorFacePressed = Color.white;
    public Color colorFaceDisabled = Color.white;

    [Header("Text")]
    public TMP_FontAsset font;
    public float fontSize;
    public float lineSpacing;
    public float characterSpacing;
    public TextAlignmentOptions alignment;

    public Color colorTextNormal = Color.black;
    public Color colorTextHover = Color.gray;
    public Color colorTextPressed = Color.white;
    public Color colorTextDisabled = Color.gray;

    public float alphaNormal = 1f;
    public float alphaDisabled = .25f;
    public float pixelsPerUnitMultiplier  = 1.0f;

    [Header("Gradient")]
    public GradientType gradientType;
    public UIGradient.Blend blendMode = UIGradient.Blend.Multiply;
    public bool modifyVertices = true;
    /// <summary>
    /// Range limits offset to -1..1 and zoom to 0.1..10 only in the inspector; values set from code
    /// are not clamped.
    /// </summary>
    [Range(-1,1)]
    public float offset = 0;
    [Range(0.1f, 10f)]
    public float zoom = 1;
    /// <summary>
    /// The default gradient runs from black at time 0 to white at time 1, and each style asset gets
    /// its own instance.
    /// </summary>
    public Gradient effectGradient = new Gradient()
    {
        colorKeys = new GradientColorKey[]
            {new GradientColorKey(Color.black, 0), new GradientColorKey(Color.white, 1)}
    };

}
}
