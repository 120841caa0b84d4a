/*
 * Shows a probe with a prompt and one button for each entry of the config's "responses" JSON
 * array, and each entry can also be answered by its key. PreparePresent builds the buttons and the
 * key string once, and AddListeners sends button clicks and key-down events to TappedButton with
 * that entry's value. DoPresent stamps startTime and starts an async sequence that waits
 * secondsBeforePresentation, shows the buttons and prompt, then calls PresentDone. ResponseDone
 * stamps endTime and waits secondsAfterPresentation on the same timer before handing on to the
 * base class.
 */
using System.Collections.Generic;
using CoreTP;
using LightJson;
using LightJson.Serialization;
using Cysharp.Threading.Tasks;
using JALVOTIA.Core;
using TMPro;
using UnityEngine.Events;
using UnityEngine.UI;

namespace JALVOTIA.Core
{
	public class MindWanderingElement: CoreTrialElementView
	{
		
		/// <summary>
		/// Filled in PreparePresent from the responses' keys, so PreparePresent must run before
		/// AddListeners reads it.
		/// </summary>
		private NewGeneralTaskResponseKeyboardInputConfig keyboardInputConfigMW;

		/// <summary>
		/// Stays null until the first PreparePresent, and once set it marks the buttons as already
		/// built.
		/// </summary>
		private List<MuriButton> _buttons;

		private MindWanderingViewElements _elements
		{
			get { return Elements as MindWanderingViewElements; }
		}

		private MindWanderingElementConfig _config
		{
			get { return Config as MindWanderingElementConfig; }
		}

		protected override void PreparePresent()
		{
			if (_buttons != null)
			{
				// Buttons are built only once and reused on later presentations.
				return;
			}

			_elements.RemoveButtons();

			_buttons = new List<MuriButton>();
			
			// Each response entry needs a "label" string, a "value" int and a "key" string.
			JsonValue jsonResponses = _config.jsonConfig["responses"];
			JsonArray responses = jsonResponses.AsJsonArray;

			keyboardInputConfigMW = new NewGeneralTaskResponseKeyboardInputConfig()
			{
				keyboardInputObject = new NewGeneralTaskResponseKeyboardInput()
				{
					keysEnabled = true,
					keyString = null
				}
			};
			
			foreach (JsonValue response in responses)
			{

				var btn = _elements.CreateButton().GetComponent<MuriButton>();
				
				btn.text.text = (string) response["label"];
				btn.index = (int) response["value"];

				// Keys are appended in response order, each followed by ", ". Because keyString
				// starts as null, which concatenation treats as empty, keys A and B give "A, B, ".
				keyboardInputConfigMW.keyboardInputObject.keyString += (string) response["key"] + ", "; //create key string from mind wandering
				
				// The label switch comes from the element config, not from the object built above.
				if (_config.keyboardInputConfig.keyLabelsEnabled) //if labels on
				{
					btn.hoverText.text = keyboardInputConfigMW.keyboardInputObject.KeyToString((string) response["key"]);
				}
				else
				{
					btn.hoverText.text = "";
				}

				
				_buttons.Add( btn );
			}
		}
		
		protected override void AddListeners()
		{
			// Clears old click handlers so that repeated calls do not stack them.
			RemoveListeners();
		
			NewGeneralTaskResponseKeyboardInput NKey = keyboardInputConfigMW?.keyboardInputObject;
		
			NKey.InitializeKeys();
			
			NKey.onKeyDownEvents = new System.Collections.Generic.List<UnityEngine.Events.UnityEvent>(NKey.keys.Count);
			

			foreach (var btn in _buttons)
			{
				
				btn._button.onClick.AddListener(() =>
				{
					TappedButton(btn.index);
				});
				
				NKey.onKeyDownEvents.Add(new UnityEngine.Events.UnityEvent());

				// Events are added in button order, then looked up by value minus one. The values
				// must therefore run 1, 2, 3… in the same order, so value 1 finds the first event.
				NKey.onKeyDownEvents[btn.index - 1].AddListener(() =>
				{
					TappedButton(btn.index);
				});
			}
			
			NKey.AddKeyListener();
		}

		protected override void RemoveListeners()
		{
			NewGeneralTaskResponseKeyboardInput NKey = keyboardInputConfigMW?.keyboardInputObject;

			foreach (var btn in _buttons)
			{
				btn._button.onClick.RemoveAllListeners();
			}
		}

		public double startTime;
		public double endTime;
	
		/// <summary>
		/// A single timer shared by the pre- and post-presentation delays.
		/// </summary>
		private CoreTimer _delayTimer;
		
		protected override bool DoPresent()
		{
			
			startTime = RALNOFEN.Utility.Epoch.Time;
			// Hides the buttons and clears the prompt only when no presentation is already under
			// way.
			if (!isPresenting)
			{
				_elements.HideButtons();
				_elements.promptText.text = "";
			}
			
			StartPresentationSequence().Forget();
			return false;
		}

		private CoreTimer DelayTimer()
		{
			// Cancels any pending delay before reusing the timer, so starting a new delay stops
			// the old one.
			_delayTimer?.Cancel();
			if (_delayTimer == null)
			{
				_delayTimer = new CoreTimer();
			}

			return _delayTimer;
		}


		/// <summary>
		/// True from the start of the sequence until ResponseDone.
		/// </summary>
		private bool isPresenting;
		
		private async UniTaskVoid StartPresentationSequence()
		{
			_elements.container.gameObject.SetActive(true);
			
			isPresenting = true;
			await ShowMWElement();
			
			PresentDone();
			
		}

		private async UniTask<bool> ShowMWElement()
		{
			await DelayTimer().StartDelay((int) _config.jsonConfig["secondsBeforePresentation"]);
			_elements.ShowButtons();
			_elements.EnableButtons();
			_elements.promptText.text = (string) _config.jsonConfig["prompt"];
			return true;
		}

		/// <summary>
		/// The base ResponseDone runs only after the post-response delay finishes.
		/// </summary>
		protected override async void ResponseDone()
		{
			endTime = RALNOFEN.Utility.Epoch.Time;
			isPresenting = false;
			await StartResponseDelay();
			
			base.ResponseDone();

		}

		private async UniTask<bool> StartResponseDelay()
		{
			await DelayTimer().StartDelay((int)_config.jsonConfig["secondsAfterPresentation"]);
			return true;
		}
	}
}
