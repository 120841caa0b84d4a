#region enable/disable

#define DEBUG_TaskEase
#define DEBUG_Log

#if !UNITY_EDITOR
#undef DEBUG_TaskEase
#undef DEBUG_Log
#endif

#endregion enable/disable

//! INFO: This is not in the general task namespace as you will need to modify this to fit your own needs
using System;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using Debug = RALNOFEN.Debugging.Debug;
using DebugC = UnityEngine.Debug;
using RALNOFEN.Unity.Layout;
using JALVOTIA;
using RALNOFEN.Utility;
using static RALNOFEN.Fluent.FacadeLayoutProvider;
using JALVOTIA.Core;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoResponseView: GeneralTaskResponseView,ITaskTrialFeedback,ILanneVoResponderSource
	{
		private LanneVoResponseViewElements _elements
		{
			get { return Elements as LanneVoResponseViewElements; }
		}

		private LanneVoResponseViewConfig _config
		{
			get { return Config as LanneVoResponseViewConfig; }
		}

		private NewGeneralTaskResponseKeyboardInput _keyboardInput;

		/// <summary>
		/// The stage's keys as the key input object the listeners below drive, made once from the
		/// keyboard config. Its own object stays inactive: only the listener object it adds polls.
		/// </summary>
		private NewGeneralTaskResponseKeyboardInput KeyboardInput
		{
			get
			{
				if (_keyboardInput == null)
				{
					var keyboardObject = new GameObject("LanneVoKeyboardInput");
					keyboardObject.SetActive(false);
					_keyboardInput = keyboardObject.AddComponent<NewGeneralTaskResponseKeyboardInput>();
				}
				GeneralTaskResponseKeyboardInputConfig keyboard = _config?.keyboardInputConfig;
				_keyboardInput.keysEnabled = keyboard != null && keyboard.keyboardInputsEnabled;
				_keyboardInput.keyString = keyboard == null ? "" : string.Join(", ", GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString));
				return _keyboardInput;
			}
		}
		

		protected override bool DoPresent()
		{

			_elements.container.gameObject.SetActive(true);
			ShowButtons(true);

			_elements.itemA.buttonLabel.text = _config.itemConfig.choiceA;
			_elements.itemB.buttonLabel.text = _config.itemConfig.choiceB;
			
			responseStartTime = Epoch.Time;
			
			return false;
		}

		protected override void AddListeners()
		{

			RemoveListeners();
			
			_elements.itemA.button.onClick.AddListener(() =>
			{
				TappedButton(1);
			});
			
			_elements.itemB.button.onClick.AddListener(() =>
			{
				TappedButton(2);
			});

		}

		protected override void RemoveListeners()
		{
			
			_elements.itemA.button.onClick.RemoveAllListeners();
			_elements.itemB.button.onClick.RemoveAllListeners();

		}

		protected override void AddKeyboardListeners()
		{	
			RemoveKeyboardListeners();
		
			NewGeneralTaskResponseKeyboardInput NKey = KeyboardInput;

			if (NKey.keysEnabled)
			{

				NKey.InitializeKeys();
			
				NKey.onKeyDownEvents = new System.Collections.Generic.List<UnityEngine.Events.UnityEvent>(NKey.keys.Count);
				
				for (int i = 0; i < NKey.keys.Count; i++)
				{
					int keyIndexInc = i + 1; //increases key value to respones index
					
					NKey.onKeyDownEvents.Add(new UnityEngine.Events.UnityEvent());

					NKey.onKeyDownEvents[i].AddListener(() =>
					{
						TappedButton(keyIndexInc);
					});
				}

				if (_config.keyboardInputConfig.keyLabelsEnabled) //if labels on
				{
					_elements.itemA.keyboardButtonText.text = NKey.KeyToString(NKey.keys[0].ToString());
					_elements.itemB.keyboardButtonText.text = NKey.KeyToString(NKey.keys[1].ToString());

				}
				NKey.AddKeyListener();
			}
		}

		protected override void RemoveKeyboardListeners()
		{
			NewGeneralTaskResponseKeyboardInput NKey = KeyboardInput;
			if (NKey.keysEnabled)
			{
				if (NKey.onKeyDownEvents != null)
				{
					for (int i = 0; i < NKey.keys.Count; i++)
					{
						NKey.onKeyDownEvents[i].RemoveAllListeners();
					}
				}
			}
		}

		private void ShowButtons(bool show)
		{
			_elements.itemA.container.gameObject.SetActive(show);
			_elements.itemB.container.gameObject.SetActive(show);
			if (GameObject.Find(KeyboardInput.keyListenerObjectName))
			{
				GameObject.Find(KeyboardInput.keyListenerObjectName).
					GetComponent<NewGeneralTaskResponseKeyboardInput>().keyListenerEnabled = show;
			}	
		}

		protected override void TappedButton(int index)
		{
			DebugC.Log(string.Format("[LanneVoResponseView] TappedButton: {0}\n", index));

			responseTime = Epoch.Time;
			
			base.TappedButton(index);
		}


		double responseTime;
		double responseStartTime;

		public double GetResponseTime()
		{
			return responseTime;
		}

		public double GetResponseStartTime()
		{
			return responseStartTime;
		}

        public bool IsAStarterExample()
        {
            return true;
        }

		protected Action<ITaskTrialFeedback> _trialFeedbackDone;
		public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
		{
			_trialFeedbackDone = done;
			
			ShowButtons(false);
			
			PresentTrialFeedbackDone();
		}

		private void PresentTrialFeedbackDone()
		{
			_trialFeedbackDone?.Invoke(this);
			_trialFeedbackDone = null;
		}
	}
}
