/*
 * Shows exactly one of two feedback images for a result, or hides both.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSkin;

namespace CoreSkin
{
    public class SkinnedFeedbackViewElements : MonoBehaviour
    {
        [SerializeField]
        private Image positiveFeedback;

        [SerializeField]
        private Image negativeFeedback;

        /// <summary>
        /// For correct true only the positive image is active, for false only the negative one;
        /// both references must be assigned, since each is dereferenced.
        /// </summary>
        public void ShowElement(bool correct)
        {
            positiveFeedback.gameObject.SetActive(correct);
            negativeFeedback.gameObject.SetActive(!correct);
        }

        public void HideElements()
        {
            positiveFeedback.gameObject.SetActive(false);
            negativeFeedback.gameObject.SetActive(false);
        }
    }
}
