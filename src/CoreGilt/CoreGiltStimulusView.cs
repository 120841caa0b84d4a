using JALVOTIA.Core;
using SimpleStimulusResponse.PART.StageInfoOptions.StimOptions;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace CoreGilt {
    /// <summary>
    /// Shows the trial's fragmented letter (its picture) while "Stim" is shown; a fixation mark
    /// stands in its place during the ITI.
    /// </summary>
    public class CoreGiltStimulusView : GeneralTaskView {
        private CoreGiltStimulusViewElements _elements => Elements as CoreGiltStimulusViewElements;
        private CoreGiltStimulusViewConfig _config => Config as CoreGiltStimulusViewConfig;

        protected override bool DoPresent() {
            _elements.container.gameObject.SetActive(true);
            _elements.letterImage.gameObject.SetActive(false);
            // Hand-made options size the picture; otherwise the prefab's size stands.
            if (_config.stimulusOptions is CoreGiltCustomStimOptions options) {
                _elements.letterImage.rectTransform.sizeDelta = new Vector2(options.ImageWidth, options.ImageHeight);
            }
            return false;
        }

        protected override bool DoDismiss() {
            _elements.container.gameObject.SetActive(false);
            return false;
        }

        public override void ShowElement(string key, object content = null) {
            switch (key) {
                case "ITI":
                    _elements.fixation?.SetActive(true);
                    break;
                case "Stim":
                    _elements.letterImage.sprite = _config.itemConfig.trialConfig.stimulus.sprite;
                    _elements.letterImage.gameObject.SetActive(true);
                    break;
            }
        }

        public override void HideElement(string key) {
            switch (key) {
                case "ITI":
                    _elements.fixation?.SetActive(false);
                    break;
                case "Stim":
                    _elements.letterImage.gameObject.SetActive(false);
                    break;
            }
        }
    }

    public class CoreGiltStimulusViewConfig : ITaskViewConfig {
        public ISimpleStimulusResponseStimulusOptions stimulusOptions { get; set; }
        public CoreGiltItemConfig itemConfig;
    }

    public class CoreGiltStimulusViewElements : CoreStimulusViewElements {
        public Image letterImage;
        public GameObject fixation;

        /// <summary>Hidden until the view is presented.</summary>
        private void Awake() {
            container.gameObject.SetActive(false);
        }
    }

    public class CoreGiltResponseViewElements : CoreResponseViewElements {
        public NewMuri.MuriButton[] buttons;
        public NewMuri.MuriFeedbackViewElements feedback;
        public Button feedbackContinueButton;
        public NewMuri.MuriButton submitButton;
        public NewMuri.MuriButton skipButton;
        public GridLayoutGroup gridLayout;
        public RectTransform referenceRectTransform;
        public GameObject submitButtonContainer;
        /// <summary>The button fonts, in the order of CoreGiltTaskConfig.CoreGiltFonts.</summary>
        public TMPro.TMP_FontAsset[] fontAssets;

        /// <summary>
        /// Hides the view and the continue button until the first present; DoPresent shows the
        /// container again.
        /// </summary>
        private void Awake() {
            container.gameObject.SetActive(false);
            feedbackContinueButton.gameObject.SetActive(false);
        }
    }
}
