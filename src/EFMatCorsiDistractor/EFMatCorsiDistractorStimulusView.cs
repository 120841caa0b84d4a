/*
 * Shows the stimulus of a Corsi distractor trial: the sprite at index 0 of the configured image
 * group and, when enabled, the running accuracy as a percentage whose color depends on an 80
 * threshold. Presenting and dismissing both finish at once. Feedback hides the container and calls
 * back immediately with this view.
 */
using System;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsiDistractor
{
	public class EFMatCorsiDistractorStimulusView : EFMatCongruency.EFMatCongruencyStimulusView, ITaskTrialFeedback
    {
        private Action<ITaskTrialFeedback> _feedbackDone;

        private EFMatCorsiDistractorStimulusViewElements _elements { get => Elements as EFMatCorsiDistractorStimulusViewElements; }
        private EFMatCorsiDistractorStimulusViewConfig _config { get => Config as EFMatCorsiDistractorStimulusViewConfig; }

        protected override void PreparePresent()
        {
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = StimuluSprite();
            if (_config.showPercentageText)
            {
                _elements.percentText.gameObject.SetActive(true);
                // Accuracy arrives already floored from the task, e.g. 66 after two correct out of
                // three, so the text reads 66%.
                _elements.percentText.text = _config.accuracy + "%";

                SetPercentColor();
            }
            else
            {
                _elements.percentText.gameObject.SetActive(false);
            }

            return false;
        }

        Sprite StimuluSprite()
        {
            var config = _config.stimConfig;
            // Index 0 is the stimulus image; the response items use index 1 of the same group.
            var result = _config.stimulusSet.GetImage(config.useImagesA, 0) as EFMat.EFMatCongruencyStimulusSetItemSprite;
            return result.sprite;
        }

        protected override bool DoDismiss()
        {
            return false;
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            _elements.container.gameObject.SetActive(false);
            _feedbackDone = done;
            FeedbackDone();
        }

        void FeedbackDone()
        {
            // The field is cleared before invoking, so a callback that starts new feedback keeps
            // its new completion.
            Action<ITaskTrialFeedback> completion = _feedbackDone;
            _feedbackDone = null;
            completion?.Invoke(this);
        }

        void SetPercentColor()
        {
            // Below 80 shows red and 80 or more shows white, e.g. 79 is red and 80 is white.
            if (_config.accuracy < 80)
            {
                _elements.percentText.color = Color.red;
            }
            else
            {
                _elements.percentText.color = Color.white;
            }
        }
    }
}
