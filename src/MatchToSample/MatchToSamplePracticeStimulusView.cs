/*
 * A practice stimulus view that maps string keys to display actions. "Stim" updates the image text
 * and shows the stimuli, "TutorialStop" hides them, and "ShowImage" turns on the image panel.
 * "ITI" and unknown keys do nothing.
 */
using UnityEngine;
using Cysharp.Threading.Tasks;
using RALNOFEN.Utility;

namespace MatchToSample
{
    public class MatchToSamplePracticeStimulusView : MatchToSampleStimulusView, TaskPattern.ITaskTrialFeedback
    {
        public override void ShowElement(string key, object content = null)
        {
            switch (key)
            {
                case "ITI":
                    break;
                case "Stim":
                    ChangeImageText().Forget();
                    ShowStims(true).Forget();
                    break;
                case "TutorialStop":
                    ShowStims(false).Forget();
                    break;
                case "ShowImage":
                    ShowImage();
                    break;
                default:
                    break;
            }
        }
        public void ShowImage()
        {
            // The null-conditional skips the call when there is no stim element.
            _elements.stim?.imagePanel.gameObject.SetActive(true);
        }

    }
}
