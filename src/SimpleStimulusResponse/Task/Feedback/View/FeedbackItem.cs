using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace SimpleStimulusResponse.Task.Feedback.View
{
    /// <summary>
    /// The feedback overlay of a trial: a message on an optional coloured background.
    /// </summary>
    public class FeedbackItem : MonoBehaviour
    {
        public TMP_Text label;
        public Image background;

        public void Show(string message, Color color)
        {
            gameObject.SetActive(true);
            if (label != null)
            {
                label.enabled = true;
                label.text = message;
                label.color = color;
            }

            if (background != null)
            {
                background.enabled = true;
            }
        }
    }
}
