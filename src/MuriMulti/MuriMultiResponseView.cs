/*
 * Response panel for MuriMulti that builds one button per configured response, records when
 * responses open and when the first choice arrives, and hands those times to the responder through
 * IMuriMultiResponderSource. DoPresent stamps the start times and opens input. A tap or a matching
 * key goes through TappedButton, which stores the index and time and then closes input.
 * PresentTrialFeedback then hides the buttons and reports done at once.
 */
using System;
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using UnityEngine;
using UnityEngine.UI;
using GlmNet;
using RALNOFEN.MonoUtility;
using RALNOFEN.Utility;
using TaskPattern;
using TMPro;
using JALVOTIA.Core;

namespace MuriMulti
{
	public class MuriMultiResponseView : GeneralTaskResponseView, ITaskTrialFeedback, IMuriMultiResponderSource
	{
		protected Action<ITaskTrialFeedback> _trialFeedbackDone;

		private double firstResponseTime;
		private double responseTime;
		private double responseStartTime;
		private double probeResponseStartTime;
		private int firstResponse;
		/// <summary>
		/// Gates TapButton: it is true only between DoPresent and the first tap or feedback.
		/// </summary>
		public bool keyboardFeedback = false;

		private MuriMultiResponseViewElements _elements { get { return (this.Elements as MuriMultiResponseViewElements); } }
		private MuriMultiResponseViewConfig _config { get { return (this.Config as MuriMultiResponseViewConfig); } }


		// iTask Construct - Start the present process
		protected override bool DoPresent()
		{
			// Both start stamps take the same moment, so the cue and probe response windows open
			// together.
			responseStartTime = Epoch.Time;
			probeResponseStartTime = Epoch.Time;
			_elements.container.gameObject.SetActive(true);
			ShowButtons(true);
			EnableButtons(true);
			keyboardFeedback = true;
			return false;
		}


		protected override void AddListeners()
		{
			// Clearing first keeps repeated calls from stacking a second handler on each button.
			RemoveListeners();
			Debug.Log(_elements.ResponseButtons.Count);
			for (int i = 0; i < _elements.ResponseButtons.Count; i++)
			{
				// Copied on each iteration because a lambda capturing i would see its final value,
				// Count, when clicked.
				int locali = i;
				_elements.ResponseButtons[i].SetResponseView(this);
				// Each button's position in ResponseButtons becomes the index reported as the
				// response; responseConfigs must have at least as many entries as there are
				// buttons.
				_elements.ResponseButtons[i].Index = i;

				// Only one button of each pair is shown and wired, the bottom one or the regular
				// one, chosen by the config's position string. Both branches do the same label,
				// sprite and handler setup.
				if (_config.itemConfig.responseConfigs[i].position == "bottom")
				{
					_elements.ResponseButtons[i].Button.gameObject.SetActive(false);
					_elements.ResponseButtons[i].BottomButton.gameObject.SetActive(true);
					_elements.ResponseButtons[i].BottomButton.GetComponentInChildren<TextMeshProUGUI>().text = _config.itemConfig.responseConfigs[i].label;

					// The sprite holder stays hidden when the config has no sprite.
					_elements.ResponseButtons[i].BottomButton.GetComponentInChildren<Image>().transform.GetChild(0).gameObject.SetActive(_config.itemConfig.responseConfigs[i].sprite != null);
					_elements.ResponseButtons[i].BottomButton.transform.GetChild(0).gameObject.GetComponentInChildren<Image>(true).sprite = _config.itemConfig.responseConfigs[i].sprite;

					_elements.ResponseButtons[i].BottomButton.onClick.AddListener(() =>
					{
						TappedButton(locali);
					});
				}
				else
				{
					_elements.ResponseButtons[i].Button.gameObject.SetActive(true);
					_elements.ResponseButtons[i].BottomButton.gameObject.SetActive(false);
					_elements.ResponseButtons[i].Button.GetComponentInChildren<TextMeshProUGUI>().text = _config.itemConfig.responseConfigs[i].label;

					_elements.ResponseButtons[i].Button.GetComponentInChildren<Image>().transform.GetChild(0).gameObject.SetActive(_config.itemConfig.responseConfigs[i].sprite != null);
					_elements.ResponseButtons[i].Button.transform.GetChild(0).gameObject.GetComponentInChildren<Image>(true).sprite = _config.itemConfig.responseConfigs[i].sprite;

					_elements.ResponseButtons[i].Button.onClick.AddListener(() =>
					{
						TappedButton(locali);
					});
				}
			}
		}

		protected override void RemoveListeners()
		{
			for (int i = 0; i < _elements.ResponseButtons.Count; i++)
			{
				// Clears only the variant that the current config marks active, matching what
				// AddListeners wired.
				if (_config.itemConfig.responseConfigs[i].position == "bottom")
				{
					_elements.ResponseButtons[i].BottomButton.onClick.RemoveAllListeners();
				}
				else
				{
					_elements.ResponseButtons[i].Button.onClick.RemoveAllListeners();
				}
			}
		}

		private void ShowButtons(bool show)
		{
			for (var i = 0; i < _elements.ResponseButtons.Count; i++)
			{
				if (_config.itemConfig.responseConfigs[i].position == "bottom")
				{
					_elements.ResponseButtons[i].BottomButton.gameObject.SetActive(show);
				}
				else
				{
					_elements.ResponseButtons[i].Button.gameObject.SetActive(show);
				}
			}
		}

		/// <summary>
		/// Toggles the Button component rather than its GameObject, so buttons stay visible while
		/// disabled.
		/// </summary>
		private void EnableButtons(bool enable)
		{
			for (var i = 0; i < _elements.ResponseButtons.Count; i++)
			{
				if (_config.itemConfig.responseConfigs[i].position == "bottom")
				{
					_elements.ResponseButtons[i].BottomButton.enabled = enable;
				}
				else
				{
					_elements.ResponseButtons[i].Button.enabled = enable;
				}
			}
		}

		protected override void TappedButton(int index)
		{
			// First response time and response time get the same stamp, taken when the tap
			// arrives.
			firstResponse = index;
			firstResponseTime = Epoch.Time;
			responseTime = Epoch.Time;
			// Closing keyboard input before the base call makes TapButton ignore later key
			// presses, so the recorded first response is not overwritten.
			keyboardFeedback = false;
			EnableButtons(false);
			base.TappedButton(index);
		}

		// iTask Construct
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			_trialFeedbackDone = done;
			keyboardFeedback = false;
			EnableButtons(false);
			ShowButtons(false);
			PresentTrialFeedbackDone();
		}

		/// <summary>
		/// Invokes the stored callback once, then clears it so a later call does nothing.
		/// </summary>
		private void PresentTrialFeedbackDone()
		{
			_trialFeedbackDone?.Invoke(this);
			_trialFeedbackDone = null;
		}

		public void TapButton(int index)
		{
			if (keyboardFeedback) {
				TappedButton(index);
			}
		}

		// IMuriMultiResponderSource

		public double GetFirstResponseTime()
		{
			return firstResponseTime;
		}

		public double GetResponseTime()
		{
			return responseTime;
		}

		public double GetResponseStartTime()
		{
			return responseStartTime;
		}

		public double GetProbeResponseStartTime()
		{
			return probeResponseStartTime;
		}

		public int GetFirstResponse()
		{
			return firstResponse;
		}
		
		
	}

	public class MuriMultiResponseViewConfig : ITaskViewConfig, ITaskResponseViewKeyboardInputConfig
	{
		public MuriMultiItemConfig itemConfig = null;
		public MuriMultiTimingConfig timingConfig = null;
		public NewGeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
	}
}
