using System.Linq;
using EFMat;
using EFMatCongruency;
using KAUI;
using KAUtil;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// View for an individual response item in the subview.
    /// Inherits from GeneralTaskView.
    /// </summary>
    public class EFMatRuleSwitchResponseItemView : GeneralTaskView
    {

        private EFMatRuleSwitchResponseItemViewElements _elements {
            get { return this.Elements as EFMatRuleSwitchResponseItemViewElements; }
        }

        private EFMatRuleSwitchResponseItemViewConfig _config {
            get { return this.Config as EFMatRuleSwitchResponseItemViewConfig; }
        }
        

        /// <summary>
        /// Same dimming as the tutorial: a channel of 0.9 becomes 0.25 when selected.
        /// </summary>
        private float _darkenAmount = 0.65f;
        
        protected override bool DoPresent()
        {
            
            // Re-enabled on every present, so the item shows again after a hide.
            _elements.container.gameObject.SetActive(true);
            
            
            //If the response items are displaying letters/numbers, use the RenderLetterNumStimulus instead of RenderStimulus
            if (_config.usingLetterNumber)
            {
                RenderLetterNumStimulus();
            }
            else
            {
                RenderStimlus();
                // Clears any letter or number left from an earlier letter/number present, so only
                // the shape shows.
                _elements.letterNumResponse.text = "";
            }
            return false;
        }
        
        //Renders the letter/number responses
        private void RenderLetterNumStimulus()
        {
            // The text comes from the presenter, which already applied the "undefined" fallback.
            _elements.letterNumResponse.text = _config.letterNumberResponse;
        }

        //Renders the shape stimuli
        protected virtual void RenderStimlus()
        {
            _elements.image.sprite = _config.sprite;
            this.SetImageColor(_config.color);
        }

        private void SetImageColor(Color color)
        {
            _elements.image.color = color;
        }

        private Color ImageColor()
        {
            return _elements.image.color;
        }

        public void Show(bool show)
        {
            // Hides or shows the text and the image together, for both the shape and the
            // letter/number modes.
            _elements.letterNumResponse.gameObject.SetActive(show);
            _elements.image.gameObject.SetActive(show);
    
        }

        public void ShowSelected(bool selected)
        {
            // Letter/number items have no selected look; only shape items dim.
            if (!_config.usingLetterNumber)
            {
                Color color = _config.color;
                // Darkens from the configured colour rather than the current one, so repeated
                // selects never compound the dimming.
                Color setColor = selected ? new Color(color.r - _darkenAmount, color.g - _darkenAmount, color.b - _darkenAmount) : color;
                SetImageColor(setColor);
            }
            
        }

        
        /// <summary>
        /// Changes the opacity to indicate whether the button should be selectable by the user (Set opacity to 30% when disabled)
        /// </summary>
        public void ShowEnabled(bool enabled)
        {
            _elements.canvasGroup.alpha = enabled ? 1.0f : 0.3f;
           
        }
    
        
    }
}
