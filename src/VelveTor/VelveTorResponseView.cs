/*
 * Shows the two response buttons with labels and colours from the per-trial item config, and
 * records when they appeared and when one was chosen. Clicks on itemA and itemB and keyboard keys
 * all go to TappedButton with indices starting at 1. TappedButton stamps the response time before
 * the base class handles the choice. The responder reads both stamps through
 * IVelveTorResponderSource. As feedback, the view only hides the buttons and finishes at once.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using System.Collections.Generic;
using RALNOFEN.Time;
using RALNOFEN.Audio;
using RALNOFEN.MonoBGC;
using RALNOFEN.Utility;
using JALVOTIA.Core;

namespace VelveTor
{
    public class VelveTorResponseView : GeneralTaskResponseView, ITaskTrialFeedback, IVelveTorResponderSource
    {
        private VelveTorResponseViewElements _elements => Elements as VelveTorResponseViewElements;
        private VelveTorResponseViewConfig _config => Config as VelveTorResponseViewConfig;
        protected Action<ITaskTrialFeedback> _trialFeedbackDone;
        private double responseTime = 0d;
        private double responseStartTime = 0d;

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            ShowButtons(true);
            _elements.itemA.buttonLabel.text = _config.itemConfig.resp1Label;
            _elements.itemA.buttonLabel.color = _config.itemConfig.resp1Color;
            _elements.itemB.buttonLabel.text = _config.itemConfig.resp2Label;
            _elements.itemB.buttonLabel.color = _config.itemConfig.resp2Color;
            // This stamp becomes responseStartTime in the responder output.
            responseStartTime = Epoch.Time;
            return false;
        }

        protected override void AddListeners()
        {
            // Clearing first keeps repeated presentations from stacking duplicate click handlers.
            RemoveListeners();
            // itemA reports 1 and itemB reports 2, which matches the keyboard mapping where key 0
            // reports 1.
            _elements.itemA.button.onClick.AddListener(()=>TappedButton(1));
            _elements.itemB.button.onClick.AddListener(()=>TappedButton(2));
        }

        protected override void RemoveListeners()
        {
            _elements.itemA.button.onClick.RemoveAllListeners();
            _elements.itemB.button.onClick.RemoveAllListeners();
        }

        protected override void AddKeyboardListeners()
        {
            RemoveKeyboardListeners();
            NewGeneralTaskResponseKeyboardInput keyboardInput = _config?.keyboardInputConfig?.keyboardInputObject;
            if (keyboardInput.keysEnabled)
            {
                keyboardInput.InitializeKeys();
                // A fresh event list is built on every call, one event per key.
                keyboardInput.onKeyDownEvents = new List<UnityEngine.Events.UnityEvent>(keyboardInput.keys.Count);
                for (int keyIndex = 0; keyIndex < keyboardInput.keys.Count; keyIndex++)
                {
                    // A per-iteration copy, because the lambda would otherwise capture the shared
                    // loop variable and every key would report the final index. Keys [A, B] report
                    // 1 and 2.
                    int keyIndexInc = keyIndex + 1;
                    keyboardInput.onKeyDownEvents.Add(new UnityEngine.Events.UnityEvent());
                    keyboardInput.onKeyDownEvents[keyIndex].AddListener(() => TappedButton(keyIndexInc));
                }
                if (_config.keyboardInputConfig.keyLabelsEnabled)
                {
                    // Reads keys[0] and keys[1], so label display needs at least two keys.
                    _elements.itemA.keyboardButtonText.text = keyboardInput.KeyToString(keyboardInput.keys[0].ToString());
                    _elements.itemB.keyboardButtonText.text = keyboardInput.KeyToString(keyboardInput.keys[1].ToString());
                }
                keyboardInput.AddKeyListener();
            }
        }

        protected override void RemoveKeyboardListeners()
        {
            NewGeneralTaskResponseKeyboardInput keyboardInput = _config?.keyboardInputConfig.keyboardInputObject;
            // onKeyDownEvents is null until AddKeyboardListeners has run once, so there is nothing
            // to clear before then.
            if (keyboardInput.keysEnabled && keyboardInput.onKeyDownEvents != null)
            {
                for (int keyIndex = 0; keyIndex < keyboardInput.keys.Count; keyIndex++)
                {
                    keyboardInput.onKeyDownEvents[keyIndex].RemoveAllListeners();
                }
            }
        }

        private void ShowButtons(bool show)
        {
            _elements.itemA.container.gameObject.SetActive(show);
            _elements.itemB.container.gameObject.SetActive(show);

            // Switches the named key listener object with the buttons, so keys stop answering
            // while the buttons are hidden.
            if(GameObject.Find(_config?.keyboardInputConfig?.keyboardInputObject.keyListenerObjectName))
            {
                GameObject.Find(_config?.keyboardInputConfig?.keyboardInputObject.keyListenerObjectName).GetComponent<NewGeneralTaskResponseKeyboardInput>().keyListenerEnabled = show;
            }
        }

        protected override void TappedButton(int index)
        {   
            Debug.Log(string.Format("[VelveTorResponseView] TappedButton: {0}\n", index));
            // Stamped before the base call, so the time is already stored when the responder reads
            // it.
            responseTime = Epoch.Time;
            base.TappedButton(index);
        }

        //+ IVelveTorResponderSource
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

        //+ ITaskTrialFeedback
        public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
        {
            // The callback is stored and then run at once, because this feedback has no animation
            // to wait for.
            _trialFeedbackDone = done;
            ShowButtons(false);
            PresentTrialFeedbackDone();
        }

        private void PresentTrialFeedbackDone()
        {
            _trialFeedbackDone?.Invoke(this);
            // Cleared after the call so a later PresentTrialFeedbackDone cannot run the same
            // callback again.
            _trialFeedbackDone = null;
        }
    }
}
