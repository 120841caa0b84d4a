/*
 * Displays one flanker image. Presenting turns its container on and sets the sprite from its
 * config. Show toggles visibility afterwards without touching the sprite.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatFlanker
{
    public class EFMatFlankerStimulusItemView : GeneralTaskView
    {
        #region Internal
        private EFMatFlankerStimulusItemViewElements _elements =>
            Elements as EFMatFlankerStimulusItemViewElements;

        private EFMatFlankerStimulusItemViewConfig _config =>
            Config as EFMatFlankerStimulusItemViewConfig;

        #region TaskView override
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = _config.sprite;

            // Presentation finishes synchronously, and no animation is started.
            return false;
        }

        public void Show(bool show)
        {
            _elements.container.gameObject.SetActive(show);
        }
        #endregion
        #endregion
    }
}
