/*
 * Marks a viewport in the styled hierarchy; Target lets subclasses point to another transform.
 */
using UnityEngine;

namespace CoreStyle.Components {
    public class CoreStyledViewport : StyledContainer {

        public string RefType {
            get { return "Viewport"; }
        }

        public virtual Transform Target() => transform;
        
    }
}
