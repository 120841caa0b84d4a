/*
 * Shows one stimulus image with its colored outline and an optional X overlay. On each present it
 * activates the container, shifts the stimulus up on the first present only, applies the
 * configured scale, and starts with the image and X hidden. The trial sequence then shows or hides
 * them by key: "Stim" and "X" act, while "ITI" and any other key do nothing. The image and outline
 * color come from the per-trial config when the stimulus is shown.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.Events;

namespace NewBack2
{
    public class Back2StimulusView : GeneralTaskView
    {
        /// <summary>
        /// Kept across presentations so the vertical offset is added once; without it each present
        /// would raise the stimulus again.
        /// </summary>
        private bool hasRun = false;

        private Back2StimulusViewElements _elements
        {
            get { return Elements as Back2StimulusViewElements; }
        }

        private Back2StimulusViewConfig _config
        {
            get { return Config as Back2StimulusViewConfig; }
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);

            // Moves the world position: with y at 100 and an offset of 20 it becomes 120 on the
            // first present and stays 120 afterwards.
            SetStimOffsets();
            _elements.stimA.container.gameObject.SetActive(true);
            // Sets localScale outright, so a scale of 0.8 gives (0.8, 0.8, 0.8) on every present
            // instead of compounding.
            ResizeStim();

            ShowX(false);
            ShowStims(false);

            return false;
        }

        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public override void ShowElement(string key, object content = null)
        {
            switch (key)
            {
                case "ITI":
                    break;
                case "Stim":
                    ShowStims(true);
                    break;
                case "X":
                    ShowX(true);
                    break;
                default:
                    break;
            }
        }

        public override void HideElement(string key)
        {
            switch (key)
            {
                case "ITI":
                    break;
                case "Stim":
                    ShowStims(false);
                    break;
                case "X":
                    ShowX(false);
                    break;
                default:
                    break;
            }
        }

        void ShowStims(bool show)
        {
            _elements.stimA.image.gameObject.SetActive(show);
            _elements.stimA.outline.gameObject.SetActive(show);

            // Sprite and color are assigned only when showing, so the current trial's item is set
            // at the moment it appears.
            if (show)
            {
                _elements.stimA.image.sprite = _config.itemConfig.image;
                _elements.stimA.outline.color = _config.itemConfig.outlineColor;
            }
        }

        void ShowX(bool show)
        {
            _elements.stimA.x.gameObject.SetActive(show);
        }

        private void SetStimOffsets()
        {
            // shift stim up, but only on the first presentation
            Vector3 originalGridPosition = _elements.stimA.container.gameObject.transform.position;
            _elements.stimA.container.gameObject.transform.position = hasRun ?
                originalGridPosition : new Vector3(originalGridPosition.x, originalGridPosition.y + _config.stimulusVerticalOffset, originalGridPosition.z);

            hasRun = true;
        }

        private void ResizeStim()
        {
            Vector3 scale = new(
                (float) _config.stimulusScale,
                (float)_config.stimulusScale,
                (float)_config.stimulusScale
            );

            _elements.stimScalingContainer.localScale = scale;
        }
    }

    public class Back2StimulusViewConfig : ITaskViewConfig
    {
        public Back2ItemConfig itemConfig;
        public Back2TimingConfig timingConfig;
        /// <summary>
        /// World units added to the stimulus y position on the first present only.
        /// </summary>
        public int stimulusVerticalOffset;
        public double stimulusScale;
    }
}
