using JALVOTIA.Core;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace NewDalbeVia
{
	/// <summary>
	/// Shows the flanker row in the first text under the stimulus container (a "StimulusText" is
	/// made when there is none), from "Stim" until the answer.
	/// </summary>
	public class DalbeViaStimulusView : GeneralTaskView
	{
		private CoreStimulusViewElements _elements => Elements as CoreStimulusViewElements;
		private DalbeViaStimulusViewConfig _config => Config as DalbeViaStimulusViewConfig;
		private bool stimOffsetApplied = false;

		private TMP_Text StimulusText {
			get {
				if (_elements.container == null) return null;
				TMP_Text text = _elements.container.GetComponentInChildren<TMP_Text>(true);
				if (text == null) {
					var textObject = new GameObject("StimulusText");
					textObject.transform.SetParent(_elements.container, false);
					text = textObject.AddComponent<TextMeshProUGUI>();
				}
				return text;
			}
		}

		protected override bool DoPresent()
		{
			if (_elements.container != null) _elements.container.gameObject.SetActive(true);
			ShowStimulus(false);
			SetStimOffset();
			return false;
		}

		protected override bool DoDismiss()
		{
			ShowStimulus(false);
			return false;
		}

		public override void ShowElement(string key, object content = null)
		{
			if (key == "Stim") ShowStimulus(true);
		}

		public override void HideElement(string key)
		{
			if (key == "Stim") ShowStimulus(false);
		}

		private void ShowStimulus(bool show)
		{
			TMP_Text text = StimulusText;
			if (text == null) return;
			text.text = show ? _config.itemConfig.stimLabel : "";
			text.gameObject.SetActive(show);
		}

		/// <summary>
		/// The offset is applied on the first presentation only, so later trials don't move the
		/// stimulus again.
		/// </summary>
		private void SetStimOffset()
		{
			if (stimOffsetApplied || _elements.container == null) return;
			Vector3 position = _elements.container.position;
			_elements.container.position = new Vector3(position.x, position.y + (float)_config.stimulusVerticalOffset, position.z);
			stimOffsetApplied = true;
		}
	}
}
