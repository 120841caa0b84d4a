// Stand-in for Lean GUI Shapes: LeanBox, a UI graphic drawn as a rounded box.
using UnityEngine.UI;

namespace Lean.Gui
{
    /// <summary>
    /// A rounded box graphic. No rendering here: it keeps the shape values a style sets.
    /// </summary>
    public class LeanBox : MaskableGraphic
    {
        public float Radius { get; set; } = 10f;
        public float Blur { get; set; } = 0.5f;
        /// <summary>Below zero the box is filled; otherwise only an outline of this width.</summary>
        public float Thickness { get; set; } = -1f;
        public float Inflate { get; set; }
    }
}
