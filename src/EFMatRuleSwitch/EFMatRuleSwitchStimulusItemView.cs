/*
 * Shows one rule-switch stimulus in two layers, a type label and a target, which the presenter
 * reveals independently. Present activates the container and blanks both layers. The target is
 * either letter-number text or a tinted image, depending on the config. The label and target
 * setters read the config, so SetConfig must be called before them.
 */
using UnityEngine;
using EFMat;
using TMPro;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatRuleSwitch
{
    public class EFMatRuleSwitchStimulusItemView : GeneralTaskView
    {
        private EFMatRuleSwitchStimulusItemViewElements _elements => Elements as EFMatRuleSwitchStimulusItemViewElements;
        private EFMatRuleSwitchStimulusItemViewConfig _config => Config as EFMatRuleSwitchStimulusItemViewConfig;

        /// <summary>
        /// Blanking right after activation keeps the previous trial's label and target hidden until
        /// the sequence asks for them.
        /// </summary>
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            // Clear labe and target first
            ClearDisplay();
            return false;
        }

        private void ClearDisplay()
        {
            _elements.label.text = "";
            _elements.image.gameObject.SetActive(false);
            _elements.letterNumStim.text = "";
        }

        public void Show(bool show)
        {
            _elements.container.gameObject.SetActive(show);
        }

        public void SetLabelVisible(bool show)
        {
            // Showing the label writes the config's typeIndicator; hiding it writes an empty
            // string instead of deactivating the object.
            _elements.label.text = show ? _config.typeIndicator : "";
        }

        /// <summary>
        /// On the text path the two values are joined with no separator: "A" and "7" display as
        /// "A7". On the image path, sprite and colour are reapplied on every show.
        /// </summary>
        public void SetTargetVisible(bool show)
        {
            if (_config.usingLetterNumber)
            {
                if (show)
                {
                    _elements.letterNumStim.text = _config.letterNumberStimA + _config.letterNumberStimB;
                }
                else
                {
                    _elements.letterNumStim.text = "";
                }
            }
            else
            {
                if (show)
                {
                    _elements.image.gameObject.SetActive(true);
                    _elements.image.sprite = _config.sprite;
                    _elements.image.color = _config.color;
                }
                else
                {
                    _elements.image.gameObject.SetActive(false);
                }
            }
        }
    }
}
