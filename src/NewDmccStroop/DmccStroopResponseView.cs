/*
 * Shows the trial's answer buttons and takes the first answer. DoPresent stamps responseStartTime,
 * fills button i from response i of the item config, hides buttons without a response or element,
 * and then opens acceptingInput. A click and a button's hotkey both reach TapButton, which passes
 * only while that flag is set; TappedButton then stamps responseTime, locks every button and hands
 * the index to the base view. Dismiss and trial feedback both close input and hide all buttons.
 * The responder reads the two stamps and the evaluator reads GetResponseColorString afterwards.
 */
using System;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;

namespace NewDmccStroop
{
    /// <summary>
    /// Shows one colour button per response of the trial, takes the first answer by tap or key,
    /// and records when the buttons appeared and when the answer came.
    /// </summary>
    public class DmccStroopResponseView : GeneralTaskResponseView, ITaskTrialFeedback
    {
        private double responseStartTime;
        private double responseTime;
        private bool acceptingInput;

        private DmccStroopResponseViewElements _elements => Elements as DmccStroopResponseViewElements;
        private DmccStroopResponseViewConfig _config => Config as DmccStroopResponseViewConfig;

        protected override bool DoPresent()
        {
            base.DoPresent();
            // The logger's ReactionTime subtracts this stamp from responseTime, and both are read
            // from Epoch.Time; -1 marks that no answer has come yet.
            responseStartTime = Epoch.Time;
            responseTime = -1;

            Transform parent = _config.isLinearLayout ? _elements.linearContainer : _elements.gridContainer;
            var responses = _config.itemConfig.ResponseValues;
            // Counts only shown buttons, so background colours go in order to visible buttons:
            // with responses 0 and 2 shown and 1 spoken, button 2 gets colour 1.
            int colorIndex = 0;
            for (int i = 0; i < _elements.ResponseButtons.Count; i++)
            {
                DmccStroopResponseButton button = _elements.ResponseButtons[i];
                // A spoken response has no button.
                bool shown = i < responses.Count && responses[i].Element != null;
                // Buttons past the response count are hidden as well, so a button left over from
                // an earlier trial stays out of view.
                button.gameObject.SetActive(shown);
                if (!shown) continue;

                // With false, SetParent keeps the button's local placement; a null container
                // leaves the button under its current parent.
                if (parent != null) button.transform.SetParent(parent, false);
                DmccStroopDataSetResponseItem response = responses[i];
                button.SetResponseView(this);
                // Index ties the hotkey path back to response i, matching the index captured by
                // the click listener.
                button.Index = i;
                button.Key = response.Key;
                button.responseColor = response.Value;
                if (button.Label != null) button.Label.text = response.Element.Label;
                // When the colour list runs short, the button keeps its previous background, but
                // the counter still advances.
                if (button.BackgroundImage != null && colorIndex < _config.itemConfig.ButtonBackgroundColors.Count)
                {
                    button.BackgroundImage.color = _config.itemConfig.ButtonBackgroundColors[colorIndex];
                }
                colorIndex++;
                if (button.KeyLabel != null)
                {
                    // The key label shows only when labels are enabled and the response has a key;
                    // its text is set either way.
                    button.KeyLabel.gameObject.SetActive(_config.showKeyLabels && response.Key != KeyCode.None);
                    button.KeyLabel.text = response.Key.ToString();
                }
                if (button.Button != null) button.Button.interactable = true;
            }

            // Until this flag is set, TapButton drops taps and hotkeys.
            acceptingInput = true;
            return false;
        }

        protected override bool DoDismiss()
        {
            // Every button is hidden here, not only the ones shown for this trial.
            acceptingInput = false;
            ShowButtons(false);
            return base.DoDismiss();
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated AddListeners calls from stacking duplicate listeners
            // on one button.
            RemoveListeners();
            for (int i = 0; i < _elements.ResponseButtons.Count; i++)
            {
                // A per-iteration copy, so each lambda captures its own index rather than the loop
                // variable's final value.
                int index = i;
                _elements.ResponseButtons[i].Button?.onClick.AddListener(() => TapButton(index));
            }
        }

        protected override void RemoveListeners()
        {
            foreach (DmccStroopResponseButton button in _elements.ResponseButtons)
            {
                button.Button?.onClick.RemoveAllListeners();
            }
        }

        /// <summary>
        /// Only the first answer of a trial counts.
        /// </summary>
        public void TapButton(int index)
        {
            // After the first answer, a dismiss or feedback, further clicks and hotkeys do
            // nothing.
            if (!acceptingInput) return;
            TappedButton(index);
        }

        protected override void TappedButton(int index)
        {
            // Clearing the flag before anything else means only this first answer reaches the base
            // view.
            acceptingInput = false;
            // When no answer comes, this stays -1, and the responder then reports -1.
            responseTime = Epoch.Time;
            foreach (DmccStroopResponseButton button in _elements.ResponseButtons)
            {
                if (button.Button != null) button.Button.interactable = false;
            }
            base.TappedButton(index);
        }

        private void ShowButtons(bool show)
        {
            foreach (DmccStroopResponseButton button in _elements.ResponseButtons)
            {
                button.gameObject.SetActive(show);
            }
        }

        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // Closes input and hides buttons as dismiss does, then reports done at once without
            // showing any feedback.
            acceptingInput = false;
            ShowButtons(false);
            done?.Invoke(this);
        }

        /// <summary>
        /// The colour value of response index, or null when there is no such response.
        /// </summary>
        public string GetResponseColorString(int index)
        {
            // A missing config or item config gives null instead of throwing, and the evaluator
            // counts null as wrong.
            var responses = _config?.itemConfig?.ResponseValues;
            if (responses == null || index < 0 || index >= responses.Count) return null;
            // The evaluator compares this colour name with correctColor, ignoring case.
            return responses[index].Value;
        }

        public double GetResponseStartTime()
        {
            return responseStartTime;
        }

        /// <summary>-1 until an answer is given.</summary>
        public double GetResponseTime()
        {
            return responseTime;
        }
    }
}
