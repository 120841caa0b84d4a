using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle
{
    /// <summary>
    /// Gradient tint of a UI graphic, set from a style: its direction, how it blends with the
    /// graphic's colour, its offset and zoom along the direction, and the gradient itself. No
    /// mesh here: the values are kept for whoever reads them.
    /// </summary>
    [RequireComponent(typeof(Graphic))]
    public class CoreUIGradient : MonoBehaviour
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

        [SerializeField] private Type gradientType = Type.Horizontal;
        [SerializeField] private Blend blendMode = Blend.Multiply;
        [SerializeField] private bool modifyVertices = true;
        [SerializeField, Range(-1, 1)] private float offset;
        [SerializeField, Range(0.1f, 10)] private float zoom = 1f;
        [SerializeField] private Gradient effectGradient = new Gradient()
        {
            colorKeys = new GradientColorKey[] { new GradientColorKey(Color.black, 0f), new GradientColorKey(Color.white, 1f) }
        };

        public Type GradientType { get => gradientType; set => gradientType = value; }
        public Blend BlendMode { get => blendMode; set => blendMode = value; }
        public bool ModifyVertices { get => modifyVertices; set => modifyVertices = value; }
        public float Offset { get => offset; set => offset = value; }
        public float Zoom { get => zoom; set => zoom = value; }
        public Gradient EffectGradient { get => effectGradient; set => effectGradient = value; }
    }
}
