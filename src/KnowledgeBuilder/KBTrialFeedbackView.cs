/*
 * Puts the feedback texts on the scene's elements and tells its delegate when the next button is
 * tapped; Dismiss hides them. Present stores the elements, so it has to run before Dismiss.
 */
using UnityEngine;
using UnityEngine.UI;

using TMPro;

namespace KnowledgeBuilder
{
    public class KBTrialFeedbackViewElements : MonoBehaviour
    {
        public TMP_Text feedbackText;
        public TMP_Text infoText;
        public Button nextButton;
    }

    /// <summary>
    /// Shows whether the answer was right and the facts of the question; its button tells the
    /// delegate, once.
    /// </summary>
    public class KBTrialFeedbackView
    {
        public IKBTrialFeedbackViewDelegate viewDelegate;
        private KBTrialFeedbackViewElements _elements;

        public void Present(KBTrialFeedbackProperties properties)
        {
            _elements = properties.viewElements;
            _elements.gameObject.SetActive(true);
            _elements.feedbackText.text = properties.feedbackMessage;
            _elements.infoText.text = properties.infoText;
            // Clearing first leaves exactly one handler when the same elements are presented
            // again.
            _elements.nextButton.onClick.RemoveAllListeners();
            _elements.nextButton.onClick.AddListener(TappedNext);
        }

        public void Dismiss()
        {
            _elements.nextButton.onClick.RemoveAllListeners();
            _elements.gameObject.SetActive(false);
        }

        private void TappedNext()
        {
            // The handler is removed before the delegate is told, so a second tap does nothing
            // while the view stays up until Dismiss.
            _elements.nextButton.onClick.RemoveAllListeners();
            viewDelegate?.DoneSelected();
        }
    }
}
