/*
 * Maps the shared squared response view onto two response items, itemA as button1 and itemB as
 * button2. At trial setup it writes each button's label and color from the shared item config.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using NewMuri;
namespace NewVelveTor
{
	public class VelveTorResponseView : BaseSquaredTaskResponseView
	{
		private VelveTorResponseViewElements _elements => Elements as VelveTorResponseViewElements;
		private VelveTorResponseViewConfig _config => Config as VelveTorResponseViewConfig;
		protected override MuriButton button1 => _elements.itemA.button;
		protected override MuriButton button2 => _elements.itemB.button;
		protected override MuriFeedbackViewElements feedbackViewElements => _elements.feedback;

		protected override bool GetFeedbackIsCorrect(ITaskTrialFeedbackProperties properties)
		{
			// The direct cast throws InvalidCastException if given feedback properties of another
			// type.
			return ((VelveTorFeedbackProperties)properties).isCorrect;
		}

		protected override void OnPresentSetupTrial()
		{
			// Activating the container reverses the hide done in
			// VelveTorResponseViewElements.Awake.
			_elements.container.gameObject.SetActive(true);
			_elements.itemA.button.labelText.text = _config.itemConfig.resp1Label;
			_elements.itemA.button.labelText.color = _config.itemConfig.resp1Color;
			_elements.itemB.button.labelText.text = _config.itemConfig.resp2Label;
			_elements.itemB.button.labelText.color = _config.itemConfig.resp2Color;
		}
	}
}
