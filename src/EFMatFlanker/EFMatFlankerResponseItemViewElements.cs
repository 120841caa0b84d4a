using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatFlanker
{
    // Somewhat hacky, common subviews for our flanker tasks should share view and config classes when reasonable
    public class EFMatFlankerResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        /// <summary>
        /// button receives its listeners, tint and enabled state from EFMatFlankerResponseView.
        /// </summary>
        public Transform container;
        public Button button;
        public CanvasGroup canvasGroup;
    }
}
