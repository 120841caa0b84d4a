using System;
using System.Collections;
using System.Collections.Generic;
using CoreSequence;
using JALVOTIA.Core;
using RALNOFEN.Utility;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewDalbeVia {
/// <summary>
/// The two choice buttons: the first Button under the response elements answers 1 (choice A), the
/// second answers 2 (choice B); when the scene holds only the elements' one button, choice B is a
/// copy of it beside it. Buttons show when the sequence shows the response and take only the first
/// answer while the sequence waits for one; with keyboard input, the stage's first two keys answer
/// for them.
/// </summary>
public class DalbeViaResponseView : GeneralTaskResponseView, ITaskTrialFeedback {
    private CoreResponseViewElements _elements => Elements as CoreResponseViewElements;
    private DalbeViaResponseViewConfig _config => Config as DalbeViaResponseViewConfig;

    private ISequenceResponseHandle<int> responseHandle;
    private Coroutine keyPolling;
    private double responseStartTime;
    private double responseStartTimeHardware;

    private Button[] Buttons => _elements.GetComponentsInChildren<Button>(true);

    protected override bool DoPresent() {
        _elements.gameObject.SetActive(true);
        if (_elements.container != null) {
            _elements.container.gameObject.SetActive(true);
        }
        AddChoiceB();
        responseHandle = null;
        SetLabels();
        ShowButtons(false);
        return false;
    }

    protected override bool DoDismiss() {
        StopKeyPolling();
        ShowButtons(false);
        return false;
    }

    private void AddChoiceB() {
        if (Buttons.Length >= 2 || _elements.button == null) {
            return;
        }
        Button choiceB = UnityEngine.Object.Instantiate(_elements.button, _elements.button.transform.parent);
        choiceB.name = "ChoiceB";
    }

    /// <summary>
    /// Each button shows its choice in its first text (a button without one gets a "Label" text),
    /// followed by its key, e.g. "79 (F)", when the stage shows keyboard labels.
    /// </summary>
    private void SetLabels() {
        Button[] buttons = Buttons;
        string[] labels = { _config.itemConfig.resp1Label, _config.itemConfig.resp2Label };
        GeneralTaskResponseKeyboardInputConfig keyboard = _config.keyboardInputConfig;
        List<KeyCode> keys = keyboard != null && keyboard.keyboardInputsEnabled && keyboard.keyLabelsEnabled
            ? GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString)
            : new List<KeyCode>();
        for (int i = 0; i < buttons.Length && i < labels.Length; i++) {
            TMP_Text label = buttons[i].GetComponentInChildren<TMP_Text>(true);
            if (label == null) {
                var labelObject = new GameObject("Label");
                labelObject.transform.SetParent(buttons[i].transform, false);
                label = labelObject.AddComponent<TextMeshProUGUI>();
            }
            label.text = i < keys.Count ? labels[i] + " (" + keys[i] + ")" : labels[i];
        }
    }

    public override void ShowElement(string key, object content = null) {
        ShowButtons(true);
    }

    public override void HideElement(string key) {
        ShowButtons(false);
    }

    public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
        // The flanker sequence asks for an int: the chosen button, 1 or 2.
        this.responseHandle = (ISequenceResponseHandle<int>)(object)responseHandle;
        responseStartTime = Epoch.Time;
        responseStartTimeHardware = Time.realtimeSinceStartupAsDouble * 1000.0;
        SetButtonsInteractable(true);
        StartKeyPolling();
    }

    protected override void AddListeners() {
        RemoveListeners();
        Button[] buttons = Buttons;
        for (int i = 0; i < buttons.Length && i < 2; i++) {
            int value = i + 1;
            buttons[i].onClick.AddListener(() => { Answer(value); });
        }
    }

    protected override void RemoveListeners() {
        foreach (Button button in Buttons) {
            button.onClick.RemoveAllListeners();
        }
    }

    /// <summary>
    /// Answers before the sequence asks, or after the first answer, are dropped.
    /// </summary>
    private void Answer(int value) {
        if (responseHandle == null) {
            return;
        }
        var handle = responseHandle;
        responseHandle = null;
        StopKeyPolling();
        SetButtonsInteractable(false);
        handle.RespondWithResponseAndStartTime(value, Epoch.Time, Time.realtimeSinceStartupAsDouble * 1000.0,
            responseStartTime, responseStartTimeHardware);
    }

    private void ShowButtons(bool show) {
        foreach (Button button in Buttons) {
            button.gameObject.SetActive(show);
        }
        SetButtonsInteractable(show && responseHandle != null);
    }

    /// <summary>
    /// A button that can't answer is drawn at the stage's disabled opacity.
    /// </summary>
    private void SetButtonsInteractable(bool interactable) {
        float alpha = interactable ? _config.enabledButtonAlpha : _config.disabledButtonAlpha;
        foreach (Button button in Buttons) {
            button.interactable = interactable;
            CanvasGroup group = button.GetComponent<CanvasGroup>();
            if (group != null) {
                group.alpha = alpha;
            }
        }
    }

    // MARK: Keyboard

    private void StartKeyPolling() {
        GeneralTaskResponseKeyboardInputConfig keyboard = _config.keyboardInputConfig;
        if (keyboard == null || !keyboard.keyboardInputsEnabled) {
            return;
        }
        StopKeyPolling();
        List<KeyCode> keys = GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString);
        keyPolling = _elements.StartCoroutine(PollKeys(keys));
    }

    private void StopKeyPolling() {
        if (keyPolling == null) {
            return;
        }
        _elements.StopCoroutine(keyPolling);
        keyPolling = null;
    }

    private IEnumerator PollKeys(List<KeyCode> keys) {
        while (responseHandle != null) {
            for (int i = 0; i < keys.Count && i < 2; i++) {
                if (Input.GetKeyDown(keys[i])) {
                    keyPolling = null;
                    Answer(i + 1);
                    yield break;
                }
            }
            yield return null;
        }
        keyPolling = null;
    }

    // MARK: Feedback

    private Action<ITaskTrialFeedback> _trialFeedbackDone;

    /// <summary>
    /// The answered trial holds its disabled buttons for feedbackDuration when the stage's feedback
    /// settings show feedback for this outcome; otherwise it moves on at once. done is always called
    /// once.
    /// </summary>
    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
        _trialFeedbackDone = done;
        responseHandle = null;
        StopKeyPolling();
        SetButtonsInteractable(false);

        var feedback = properties as DalbeViaFeedbackProperties;
        bool show = feedback != null
            && _config.timingConfig != null
            && _config.timingConfig.feedbackDuration > 0.00001f
            && (_config.feedbackSettings == null || _config.feedbackSettings.ShouldShowFeedback(feedback.isCorrect));
        if (show) {
            RunAfterDelay((float)_config.timingConfig.feedbackDuration, FeedbackDone);
        } else {
            FeedbackDone();
        }
    }

    private void FeedbackDone() {
        ShowButtons(false);
        var done = _trialFeedbackDone;
        _trialFeedbackDone = null;
        done?.Invoke(this);
    }
}
}
