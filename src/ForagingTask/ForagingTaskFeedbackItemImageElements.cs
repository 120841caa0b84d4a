/*
 * Shows one of two images as the feedback for a trial.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace ForagingTask
{
    public class ForagingTaskFeedbackItemImageElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public RawImage CorrectImage { get; private set; }
        [field: SerializeField] public RawImage IncorrectImage { get; private set; }

        private void Awake()
        {
        }

        /// <summary>
        /// Both images are hidden first, so after each call exactly one is active: CorrectImage for
        /// a correct trial, IncorrectImage otherwise.
        /// </summary>
        public void ShowFeedback(bool isCorrect)
        {
            CorrectImage.gameObject.SetActive(false);
            IncorrectImage.gameObject.SetActive(false);
            if (isCorrect)
            {
                CorrectImage.gameObject.SetActive(true);
            }
            else
            {
                IncorrectImage.gameObject.SetActive(true);
            }
        }
    }
}
