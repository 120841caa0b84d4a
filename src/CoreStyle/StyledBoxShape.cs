/*
 * Copies its own color, radius, blur, thickness and inflate values onto a LeanBox. Outside play
 * mode, Update reapplies them every frame so inspector edits show at once. During play, they apply
 * only when ApplyBase is called.
 */
using Lean.Gui;
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {
    [ExecuteInEditMode]
    public class StyledBoxShape : StyledContainer {

        public LeanBox box;

        public Color color;
        public float radius = 30f;
        public float blur = .5f;
        public float thickness = -1f;
        public float inflate;

        public override string GetComponentType() {
            return "StyledBoxShape";
        }

        void Update() {
            if(!Application.isPlaying) {
                Apply();
            }
        }

        public override void ApplyBase() {
            // Only ApplyBase looks up the LeanBox. Until one is assigned or found, the Update path
            // changes nothing.
            if(box == null) {
                box = gameObject.GetComponent<LeanBox>();
            }

            Apply();
        }

        void Apply() {
            if(box == null) {
                return;
            }

            box.color = color;
            box.Radius = radius;
            box.Blur = blur;
            box.Thickness = thickness;
            box.Inflate = inflate;
        }

    }
}
