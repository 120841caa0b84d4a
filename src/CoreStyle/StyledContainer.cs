/*
 * Base component for styled objects: holds a serialized Id and type hooks. Its ApplyBase does
 * nothing unless a subclass overrides it.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {
    public class StyledContainer : MonoBehaviour, ICoreStyled {

        [field: SerializeField]
        public string Id { get; set; }

        public virtual string GetContainerType() {
            return "StyledContainer";
        }

        public virtual string GetComponentType() {
            return "";
        }

        public virtual void ApplyBase() {
            // nothing to do
        }
    }
}
