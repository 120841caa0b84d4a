/*
 * Looks up a box-shape style by Selector in a CoreStyleSet and copies its color, radius, blur,
 * thickness and inflate onto a LeanBox. The box is fetched from the same object when unassigned.
 */
using Lean.Gui;
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {
    public class StyledBoxShapeRef : StyledContainer, ICoreStyledRef {

        [field: SerializeField]
        public string Selector { get; set; } = "";

        public LeanBox box;

        public override string GetComponentType() {
            return "StyledBoxShapeRef";
        }

        public string RefType {
            get { return "BoxShape"; }
        }

        public void ApplyStyle(CoreStyleSet styleSet, string selector = null) {
            // The lookup uses the Selector property, not the selector argument. A missing style
            // leaves the box unchanged.
            var style = styleSet.GetBoxShapeStyle(Selector);

            if(style == null) {
                return;
            }

            if(box == null) {
                box = GetComponent<LeanBox>();
            }

            box.color = style.color;
            box.Radius = style.radius;
            box.Blur = style.blur;
            box.Thickness = style.thickness;
            box.Inflate = style.inflate;
        }

    }
}
