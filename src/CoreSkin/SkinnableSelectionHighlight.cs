/*
 * Component holding an Outline and a highlight color for a GeneralSelectionHighlightSkinner, which
 * is applied once in Start unless the selector is empty.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using CoreStyle;

namespace CoreSkin
{
    public class SkinnableSelectionHighlight : MonoBehaviour, ISkinnableGeneralSelectionHighlight
    {
        private ISkinner skinner = new GeneralSelectionHighlightSkinner();

        [field: SerializeField]
        public string Selector { get; private set; } = "default";

        [field: SerializeField]
        public Outline SelectionHighlightOutline { get; private set; }
        public Color HighlightColor { get; set; }
        public bool ColorOverridenBySkin = false;

        private void Start()
        {
            if (string.IsNullOrEmpty(Selector))
                return;

            skinner.ApplySkin(this);
        }

        /// <summary>
        /// SetOutline and SetSelector only affect the skin pass if called before Start runs; later
        /// calls are not reapplied by this class.
        /// </summary>
        public void SetOutline(Outline outline)
        {
            SelectionHighlightOutline = outline;
        }

        public void SetSelector(string key)
        {
            Selector = key;
        }
    }
}
