/*
 * Shows the single stimulus item. Presenting activates the view, keeps the stimulus hidden,
 * applies the vertical offset and fills in the label and color. The stimulus only appears when
 * ShowElement receives "Stim". Dismissing hides the stimulus and then the whole container.
 */
using UnityEngine;
using TaskPattern;
using NewMuri;
using UnityEngine.UI;
using JALVOTIA.Core;

namespace NewVelveTor
{
	public class VelveTorStimulusView : GeneralTaskView
	{
		private VelveTorStimulusViewElements _elements => Elements as VelveTorStimulusViewElements;
		private VelveTorStimulusViewConfig _config => Config as VelveTorStimulusViewConfig;
		
		private bool stimOffsetApplied = false; 

		protected override bool DoPresent()
		{
			_elements.container.gameObject.SetActive(true);
			// initially hide stims, then we will show stim once real presentation happens
			HideStims();
			SetStimOffsets();
			_elements.stimA.label.text = _config.itemConfig.stimLabel;
			_elements.stimA.label.color = _config.itemConfig.stimColor;
			return false;
		}

		protected override bool DoDismiss()
		{
			HideStims();
			_elements.container.gameObject.SetActive(false);
			return false;
		}

		/// <summary>
		/// Only "Stim" changes anything; "ITI" and any other key are ignored.
		/// </summary>
		public override void ShowElement(string key, object content = null)
		{
			switch (key)
			{
				case "ITI":
					break;
				case "Stim":
					ShowStims();
					break;
			}
		}

		public override void HideElement(string key)
		{
			switch (key)
			{
				case "ITI":
					break;
				case "Stim":
					HideStims();
					break;
			}
		}

		private void ShowStims()
		{
			_elements.stimA.container.gameObject.SetActive(true);
		}

		private void HideStims()
		{
			_elements.stimA.container.gameObject.SetActive(false);
		}

		private void SetStimOffsets()
		{
			// The offset is added to the world position once per view instance. With y at 100 and
			// an offset of 50, the first presentation moves it to 150 and later presentations
			// leave it there, so the shift never accumulates.
			Vector3 positionA = _elements.stimA.container.gameObject.transform.position;
			_elements.stimA.container.gameObject.transform.position = !stimOffsetApplied 
				? new Vector3(positionA.x, positionA.y + (float)_config.stimulusVerticalOffset, positionA.z) 
				: positionA;
			stimOffsetApplied = true;
		}
	}
}
