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

namespace NewDmccAxCpt {
  /// <summary>
  /// The left and right buttons. The sequence shows them for "Response1" (after the cue) and
  /// "Response2" (after the probe); each time they take the first answer while the sequence waits
  /// for one: left answers 0, right 1. With keyboard input, the stage's first two keys answer for
  /// them.
  /// </summary>
  public class DmccAxCptResponseView : GeneralTaskResponseView, ITaskTrialFeedback {
    private DmccAxCptResponseViewElements _elements => Elements as DmccAxCptResponseViewElements;
    private DmccAxCptResponseViewConfig _config => Config as DmccAxCptResponseViewConfig;

    private ISequenceResponseHandle<int> responseHandle;
    private Coroutine keyPolling;
    private double responseStartTime;
    private double responseStartTimeHardware;

    private Button[] Buttons => new[] { _elements.leftButton, _elements.rightButton };

    protected override bool DoPresent() {
      _elements.gameObject.SetActive(true);
      if (_elements.container != null) { _elements.container.gameObject.SetActive(true); }
      responseHandle = null;
      SetLabel(_elements.leftButton, _config.leftButtonText, 0);
      SetLabel(_elements.rightButton, _config.rightButtonText, 1);
      ShowButtons(false);
      return false;
    }

    protected override bool DoDismiss() {
      StopKeyPolling();
      ShowButtons(false);
      return false;
    }

    /// <summary>
    /// A button's text shows its key after it, e.g. "AX (J)", when the stage shows key labels.
    /// </summary>
    private void SetLabel(Button button, string text, int index) {
      TMP_Text label = button.GetComponentInChildren<TMP_Text>(true);
      if (label == null) { return; }
      GeneralTaskResponseKeyboardInputConfig keyboard = _config.keyboardInputConfig;
      List<KeyCode> keys = keyboard != null && keyboard.keyboardInputsEnabled && keyboard.keyLabelsEnabled
        ? GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString)
        : new List<KeyCode>();
      label.text = index < keys.Count ? text + " (" + keys[index] + ")" : text;
    }

    public override void ShowElement(string key, object content = null) {
      ShowButtons(true);
    }

    public override void HideElement(string key) {
      ShowButtons(false);
    }

    public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
      this.responseHandle = (ISequenceResponseHandle<int>)(object)responseHandle;
      responseStartTime = Epoch.Time;
      responseStartTimeHardware = Time.realtimeSinceStartupAsDouble * 1000.0;
      SetButtonsInteractable(true);
      StartKeyPolling();
    }

    protected override void AddListeners() {
      RemoveListeners();
      _elements.leftButton.onClick.AddListener(() => { Answer(0); });
      _elements.rightButton.onClick.AddListener(() => { Answer(1); });
    }

    protected override void RemoveListeners() {
      foreach (Button button in Buttons) { button.onClick.RemoveAllListeners(); }
    }

    /// <summary>
    /// Answers before the sequence asks, or after the first answer, are dropped.
    /// </summary>
    private void Answer(int value) {
      if (responseHandle == null) { return; }
      var handle = responseHandle;
      responseHandle = null;
      StopKeyPolling();
      SetButtonsInteractable(false);
      handle.RespondWithResponseAndStartTime(value, Epoch.Time, Time.realtimeSinceStartupAsDouble * 1000.0,
        responseStartTime, responseStartTimeHardware);
    }

    private void ShowButtons(bool show) {
      foreach (Button button in Buttons) { button.gameObject.SetActive(show); }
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
        if (group != null) { group.alpha = alpha; }
      }
    }

    private void StartKeyPolling() {
      GeneralTaskResponseKeyboardInputConfig keyboard = _config.keyboardInputConfig;
      if (keyboard == null || !keyboard.keyboardInputsEnabled) { return; }
      StopKeyPolling();
      List<KeyCode> keys = GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString);
      keyPolling = _elements.StartCoroutine(PollKeys(keys));
    }

    private void StopKeyPolling() {
      if (keyPolling == null) { return; }
      _elements.StopCoroutine(keyPolling);
      keyPolling = null;
    }

    private IEnumerator PollKeys(List<KeyCode> keys) {
      while (responseHandle != null) {
        for (int i = 0; i < keys.Count && i < 2; i++) {
          if (Input.GetKeyDown(keys[i])) {
            keyPolling = null;
            Answer(i);
            yield break;
          }
        }
        yield return null;
      }
      keyPolling = null;
    }

    private Action<ITaskTrialFeedback> _trialFeedbackDone;

    /// <summary>
    /// The buttons stay disabled for feedbackDuration when the stage's feedback settings show
    /// feedback for the probe answer's outcome; otherwise the trial moves on at once.
    /// </summary>
    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      _trialFeedbackDone = done;
      responseHandle = null;
      StopKeyPolling();
      SetButtonsInteractable(false);

      var feedback = properties as DmccAxCptFeedbackProperties;
      bool show = feedback != null
        && _config.timingConfig != null
        && _config.timingConfig.feedbackDuration > 0.00001f
        && (_config.feedbackSettings == null || _config.feedbackSettings.ShouldShowFeedback(feedback.isProbeResponseCorrect));
      if (show) {
        RunAfterDelay(_config.timingConfig.feedbackDuration, FeedbackDone);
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
