/*
 * Shows a good or bad image for a trial's outcome and hides them all afterward. ShowElement
 * toggles only the pair that matches the chosen emoji style and leaves the other pair as it was.
 * HideElements is the step that resets all four images.
 */
using UnityEngine;
using UnityEngine.UI;

namespace NewMuri
{

    public class MuriFeedbackViewElements : MonoBehaviour
    {
        [SerializeField] private Image faceGood;
        [SerializeField] private Image faceBad;
        [SerializeField] private Image thumbsGood;
        [SerializeField] private Image thumbsBad;

        public void ShowElement(bool correct, MuriFeedbackEmoji emoji)
        {
            // Any other emoji value changes nothing.
            if (emoji == MuriFeedbackEmoji.ThumbsUpDown)
            {
                thumbsGood.gameObject.SetActive(correct);
                thumbsBad.gameObject.SetActive(!correct);
            }
            else if (emoji == MuriFeedbackEmoji.HappySadFace)
            {
                faceGood.gameObject.SetActive(correct);
                faceBad.gameObject.SetActive(!correct);
            }
        }

        public void HideElements()
        {
            faceGood.gameObject.SetActive(false);
            faceBad.gameObject.SetActive(false);
            thumbsGood.gameObject.SetActive(false);
            thumbsBad.gameObject.SetActive(false);
        }
    }

}
