/*
 * Shows the trial sentence. On present it records the time and fills the text element with the
 * sentence and font size from the item config. It turns the container on or off when the sequence
 * shows or hides "Stim". Every sequence event it receives is logged and forwarded as a
 * DoTutorialAction task event carrying the event id.
 */
using RALNOFEN.Logging;
using RALNOFEN.Timer;
using CoreSequence;
using TaskPattern;
using UnityEngine;

namespace NewMNRead
{

	public class NewMNReadTaskStimulusView : GeneralTaskView
	{

		private double _stimPresentTime;


		protected NewMNReadTaskStimulusViewElements _elements => base.Elements as NewMNReadTaskStimulusViewElements;
		private NewMNReadTaskStimulusViewConfig _config => base.Config as NewMNReadTaskStimulusViewConfig;
		public double StimPresentTime => _stimPresentTime;

		protected override bool DoPresent()
		{
			_stimPresentTime = RALNOFEN.Utility.Epoch.Time;

			_elements.StimulusText.text = _config.ItemConfig.GetTrialSentence();
			_elements.StimulusText.fontSize = _config.ItemConfig.Trial.FontSize;
			return false;
			
		}

		protected override bool DoDismiss()
		{
			_elements.StopAllCoroutines();

			return false;
		}
		
		public override void ShowElement(string key, object content = null)
		{
			// Keys other than "Stim" are ignored.
			if (key == "Stim")
			{
				_elements.Container.gameObject.SetActive(true);
			}
		}

		public override void HideElement(string key)
		{
			if (key == "Stim")
			{
				_elements.Container.gameObject.SetActive(false);
			}
		}
		
		public override void HandleSequenceEvent(ISequenceEvent e)
		{
			Debug.Log(e.Id);
			
			switch (e.Id)
			{
				default:
					TaskEventManager.Instance.TriggerEvent<string>(TaskEvent.DoTutorialAction, e.Id);
					break;
			}
		}

	}

}
