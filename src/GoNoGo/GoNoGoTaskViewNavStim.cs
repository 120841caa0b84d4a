/*
 * A direction icon with its own timer. The image's active state is what counts as showing, and the
 * nav group reads that state to find icons that are still unanswered.
 */
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo {
    public class GoNoGoTaskViewNavStim : GoNoGoTaskViewItem {
        [SerializeField] private Image image;
        [SerializeField] private LayoutElement layoutElement;

        /// <summary>
        /// Uses activeSelf, so this reads the image's own flag, even if a parent is inactive.
        /// </summary>
        public bool IsShowing => image.gameObject.activeSelf;

        /// <summary>
        /// base.Awake is not called, so the inherited ClearTimer does not run here.
        /// </summary>
        protected override void Awake() {
            HideSprite();
        }

        public void ShowSprite() {
            image.gameObject.SetActive(true);
        }

        public void ShowSprite(Sprite sprite) {
            image.sprite = sprite;
            ShowSprite();
        }

        public void HideSprite() {
            image.gameObject.SetActive(false);
        }

        public void SetIgnoreLayout(bool ignore) {
            layoutElement.ignoreLayout = ignore;
        }
    }
}
