/*
 * Defines the scene-facing pieces of the alien game: view element holders, the stimulus view that
 * shows one alien on the trial's side, a practice variant that adds correct/incorrect feedback,
 * the two-button response view, and the mock-trial config and providers used by the tutorials. The
 * stimulus view reads its item and image set from EFMatCountermandingStimulusViewConfig; the
 * response view reports taps as 0 for left and 1 for right, which the task maps to Left and to
 * Right for any other value.
 */
using System;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCountermanding
{
    /// <summary>
    /// Adds the two tutorial activity element sets to the congruency controller's elements.
    /// </summary>
    public class EFMatCountermandingTaskControllerViewElements : EFMatCongruencyTaskControllerViewElements
    {
        /// <summary>The yellow-alien tutorial's activity elements.</summary>
        public MockTrialActivityViewElements mockTrialCongruentTutorialViewElements;
        /// <summary>The blue-alien tutorial's activity elements.</summary>
        public MockTrialActivityViewElements mockTrialIcongruentTutorialViewElements;
    }

    /// <summary>The block's view: its container shows while the block runs.</summary>
    public class EFMatCountermandingTaskView : EFMatCongruencyTaskView
    {
        /// <summary>
        /// Hides the block container and returns false without calling the base dismissal.
        /// </summary>
        protected override bool DoDismiss()
        {
            _elements.container.gameObject.SetActive(false);
            return false;
        }
    }

    /// <summary>
    /// Built fresh for each trial by the task with the configurator's current item.
    /// </summary>
    public class EFMatCountermandingStimulusViewConfig : EFMatCongruencyStimulusViewConfig
    {
        /// <summary>Image set A holds the yellow (target) alien, B the blue one.</summary>
        public EFMatCongruencyStimulusSet stimulusSet;
        /// <summary>
        /// The trial's item; its direction picks the side and IsTarget picks the image.
        /// </summary>
        public EFMatCongruencyDatasetItem item;
    }

    public class EFMatCountermandingStimulusViewElements : EFMatCongruencyStimulusViewElements
    {
        /// <summary>
        /// Only one of the two images is active during a trial.
        /// </summary>
        public Image leftStim;
        public Image rightStim;
    }

    /// <summary>Shows the trial's alien on its side until the trial ends.</summary>
    public class EFMatCountermandingStimulusView : EFMatCongruencyStimulusView
    {
        private EFMatCountermandingStimulusViewElements _stimElements => Elements as EFMatCountermandingStimulusViewElements;
        private EFMatCountermandingStimulusViewConfig _stimConfig => Config as EFMatCountermandingStimulusViewConfig;

        /// <summary>
        /// Picks the side from the item's direction and the image from whether the item is a
        /// target. For example, a Right item that IsTarget reports as a target sets rightStim's
        /// sprite to the set's image for true, then shows rightStim and hides leftStim. Any
        /// direction other than Left falls to the right image. Only the shown image's sprite is
        /// replaced; the hidden one keeps its previous sprite.
        /// </summary>
        protected override bool DoPresent()
        {
            var item = _stimConfig.item;
            bool left = item.direction == EFMatCongruencyDatasetItem.Direction.Left;
            Image shown = left ? _stimElements.leftStim : _stimElements.rightStim;
            // If GetImage returns something other than an EFMatCongruencyStimulusSetItemSprite,
            // alien is null and the next line throws.
            var alien = _stimConfig.stimulusSet.GetImage(EFMatCountermandingItemConfigurator.IsTarget(item)) as EFMatCongruencyStimulusSetItemSprite;
            shown.sprite = alien.sprite;
            _stimElements.leftStim.gameObject.SetActive(left);
            _stimElements.rightStim.gameObject.SetActive(!left);
            return base.DoPresent();
        }

        /// <summary>
        /// Both images and the container are hidden before the base dismissal runs.
        /// </summary>
        protected override bool DoDismiss()
        {
            _stimElements.leftStim.gameObject.SetActive(false);
            _stimElements.rightStim.gameObject.SetActive(false);
            _stimElements.container.gameObject.SetActive(false);
            return base.DoDismiss();
        }
    }

    /// <summary>The practice's alien view, which then shows whether the tap was right.</summary>
    public class EFMatCountermandingPracticeStimulusView : EFMatCountermandingStimulusView, ITaskTrialFeedback
    {
        /// <summary>
        /// Assigned in the scene; its container holds the correct and incorrect markers.
        /// </summary>
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;

        /// <summary>
        /// Shows the container with exactly one marker, matching isCorrect, and after the timing
        /// config's feedbackTime hides all three and calls done with this view. A null done is
        /// allowed.
        /// </summary>
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            var feedback = properties as EFMatCongruencyFeedbackProperties;
            practiceFeedbackElements.container.gameObject.SetActive(true);
            practiceFeedbackElements.correct.gameObject.SetActive(feedback.isCorrect);
            practiceFeedbackElements.incorrect.gameObject.SetActive(!feedback.isCorrect);
            RunAfterDelay(feedback.timingConfig.feedbackTime, () =>
            {
                practiceFeedbackElements.correct.gameObject.SetActive(false);
                practiceFeedbackElements.incorrect.gameObject.SetActive(false);
                practiceFeedbackElements.container.gameObject.SetActive(false);
                done?.Invoke(this);
            });
        }
    }

    /// <summary>
    /// Assigned in the scene; each button's click is wired by AddListeners.
    /// </summary>
    public class EFMatCountermandingResponseViewElements : EFMatCongruencyResponseViewElements
    {
        public Button leftButton;
        public Button rightButton;
    }

    /// <summary>The left (0) and right (1) buttons; a tap answers the responder.</summary>
    public class EFMatCountermandingResponseView : EFMatCongruencyResponseView
    {
        /// <summary>
        /// Elements cast to this type; null if the view was given other elements.
        /// </summary>
        private EFMatCountermandingResponseViewElements _buttons => Elements as EFMatCountermandingResponseViewElements;

        /// <summary>
        /// Clears first so repeated calls leave one runtime listener per button instead of firing
        /// TappedButton several times per tap.
        /// </summary>
        protected override void AddListeners()
        {
            RemoveListeners();
            _buttons.leftButton.onClick.AddListener(() => TappedButton(0));
            _buttons.rightButton.onClick.AddListener(() => TappedButton(1));
        }

        protected override void RemoveListeners()
        {
            // Removes only listeners added at runtime; listeners set in the Inspector stay.
            _buttons.leftButton.onClick.RemoveAllListeners();
            _buttons.rightButton.onClick.RemoveAllListeners();
        }
    }

    /// <summary>Which aliens a mock trial shows: the yellow one, the blue one, or both.</summary>
    public class EFMatCountermandingMockTrialViewConfig : ITaskViewConfig
    {
        /// <summary>
        /// Target is 0, Nontarget 1, Mixed 2.
        /// </summary>
        public enum MockTrialType
        {
            Target = 0,
            Nontarget,
            Mixed,
        }

        public MockTrialType mockTrialType;
    }

    /// <summary>Supplies the alien game's mock trial view, created once.</summary>
    public class EFMatCountermandingMockTrialProvider : MockTrialProvider
    {
    }

    /// <summary>Creates the alien game's tutorial activity once and reuses it afterwards.</summary>
    public class EFMatCountermandingMockTrialActivityProvider : MockTrialActivityProvider
    {
        /// <summary>
        /// Creates the activity only while none exists, so later calls keep the same instance.
        /// </summary>
        protected override void CreateActivity()
        {
            if (Activity == null)
            {
                Activity = new MockTrialActivity();
            }
        }
    }
}
