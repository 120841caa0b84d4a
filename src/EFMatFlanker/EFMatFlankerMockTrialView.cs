/*
 * Renders the flanker mock trial used by the tutorial: a row of five stimulus images, with the
 * target in the middle and two distractors on each side, plus two response buttons. Presenting it
 * shows the default mixed layout. The tutorial view then switches between a uniform layout and a
 * mixed one, tints the target green, and darkens a button to show a press, undoing that with
 * ResetPresses. All of the sprites come from the stimulus set in the view elements.
 */
using UnityEngine;
using UnityEngine.UI;
using KAUI;
using EFMat;

namespace EFMatFlanker
{
    public class EFMatFlankerMockTrialView : EFMatMockTrialView
    {
        EFMatFlankerMockTrialViewElements _elements { get { return Elements as EFMatFlankerMockTrialViewElements; } }

        /// <summary>
        /// This amount is subtracted from each channel of white to mark a pressed button. For
        /// example, 1 - 0.65 gives a gray of 0.35.
        /// </summary>
        float _darkenAmount = 0.65f;

        protected override bool DoPresent()
        {
            Debug.Log($"[EFMatFlankerMockTrialView] DoPresent - {Elements}\n");
            base.DoPresent();
            // Show what a default trial looks like
            ShowDefaultTrial();

            return false;
        }

        /// <summary>
        /// AddListener adds the handler again on every call, so RemoveListeners runs first to keep
        /// TappedContinue registered once. Nothing is registered when there is no continue button.
        /// </summary>
        protected override void AddListeners()
        {
            if (ContinueButton == null)
            {
                return;
            }
            
            RemoveListeners();
            
            ContinueButton.onClick.AddListener(TappedContinue);
        }

        /// <summary>
        /// The default trial is the mixed layout from ShowStims2.
        /// </summary>
        public override void ShowDefaultTrial()
        {
            ShowStims2();
        }

        public void ShowPressRight() {
            ButtonColor(_elements.responseViewElements.responseB.button, true);
        }

        public void ShowPressLeft() {
            ButtonColor(_elements.responseViewElements.responseA.button, true);
        }

        /// <summary>
        /// All five slots, target included, get the GetImage(false) sprite. Resetting the target to
        /// white clears any earlier green from HighlightTarget.
        /// </summary>
        public void ShowStims1() {
            EFMatCongruencyStimulusSetItemSprite rightStim = _elements.stimulusSet.GetImage(false) as EFMatCongruencyStimulusSetItemSprite;
            EFMatCongruencyStimulusSetItemSprite leftStim = _elements.stimulusSet.GetImage(true) as EFMatCongruencyStimulusSetItemSprite;

            SetImage(_elements.stimulusViewElements.distractorA1, rightStim.sprite);
            SetImage(_elements.stimulusViewElements.distractorA2, rightStim.sprite);
            SetImage(_elements.stimulusViewElements.target, rightStim.sprite);
            SetImage(_elements.stimulusViewElements.distractorB1, rightStim.sprite);
            SetImage(_elements.stimulusViewElements.distractorB2, rightStim.sprite);
            _elements.stimulusViewElements.target.image.color = Color.white;
        }

        /// <summary>
        /// The target and the inner-side slots A1 and B1 get the GetImage(true) sprite, and the
        /// outer slots A2 and B2 get the GetImage(false) sprite. The target's color is reset as in
        /// ShowStims1.
        /// </summary>
        public void ShowStims2() {
            EFMatCongruencyStimulusSetItemSprite rightStim = _elements.stimulusSet.GetImage(false) as EFMatCongruencyStimulusSetItemSprite;
            EFMatCongruencyStimulusSetItemSprite leftStim = _elements.stimulusSet.GetImage(true) as EFMatCongruencyStimulusSetItemSprite;
        
            SetImage(_elements.stimulusViewElements.distractorA1, leftStim.sprite);
            SetImage(_elements.stimulusViewElements.distractorA2, rightStim.sprite);
            SetImage(_elements.stimulusViewElements.target, leftStim.sprite);
            SetImage(_elements.stimulusViewElements.distractorB1, leftStim.sprite);
            SetImage(_elements.stimulusViewElements.distractorB2, rightStim.sprite);
            _elements.stimulusViewElements.target.image.color = Color.white;
        }

        public void HighlightTarget() {
            _elements.stimulusViewElements.target.image.color = Color.green;
        }

        public void ResetPresses() {
            ButtonColor(_elements.responseViewElements.responseA.button, false);
            ButtonColor(_elements.responseViewElements.responseB.button, false);
        }

        /// <summary>
        /// A selected button takes the darkened color (0.35, 0.35, 0.35); otherwise the button is
        /// set back to plain white.
        /// </summary>
        public void ButtonColor(Button button, bool selected) {
            Color defaultColor = Color.white;
            Color selectedColor = selected ? new Color(defaultColor.r - _darkenAmount, defaultColor.g - _darkenAmount, defaultColor.b - _darkenAmount) : defaultColor;
            button.image.color = selectedColor;
        }

        /// <summary>
        /// The container is activated before the sprite is set, so a slot hidden earlier becomes
        /// visible again.
        /// </summary>
        void SetImage(EFMatFlankerStimulusItemViewElements imageElements, Sprite sprite) {
            imageElements.container.gameObject.SetActive(true);
            imageElements.image.sprite = sprite;
        }
    }
}
