/*
 * Displays a single response item by activating its container and setting its image to the sprite
 * from its config.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCorsiDistractor
{
	public class EFMatCorsiDistractorResponseItemView : GeneralTaskView
	{
        private EFMatCorsiDistractorResponseItemViewElements _elements { get => Elements as EFMatCorsiDistractorResponseItemViewElements; }
        private EFMatCorsiDistractorResponseItemViewConfig _config { get => Config as EFMatCorsiDistractorResponseItemViewConfig; }

        /// <summary>
        /// Needs Elements and Config of the Corsi item types; otherwise the casts give null and
        /// this throws.
        /// </summary>
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.image.sprite = _config.sprite;
            return false;
        }

        public void Show(bool show)
        {
        }

	}
}
