using System;
using System.Collections;
using System.Collections.Generic;
using CoreSequence;
using JALVOTIA;
using JALVOTIA.Core;
using NewMuri;
using RALNOFEN.Utility;
using TaskPattern;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewDmccCuedTaskSwitching {
  /// <summary>
  /// The Cued Task Switching scene's assets and elements.
  /// </summary>
  public class DmccCuedTaskSwitchingTaskControllerViewElements : CoreTaskControllerViewElements {
    public DatasetSourceAssetSet datasetSourceAssetSet;
  }

  public class DmccCuedTaskSwitchingTaskViewElements : CoreTaskViewElements {
  }

  /// <summary>
  /// The cue and probe texts and the ITI display. fontAssets is indexed by the
  /// DmccCuedTaskSwitchingFonts value, so its order must follow that enum.
  /// </summary>
  public class DmccCuedTaskSwitchingStimulusViewElements : CoreStimulusViewElements {
    public TextMeshProUGUI cueText;
    public TextMeshProUGUI probeText;
    public Transform itiDisplay;
    public List<TMP_FontAsset> fontAssets;
  }

  /// <summary>
  /// The two answer buttons: left answers 0, right answers 1.
  /// </summary>
  public class DmccCuedTaskSwitchingResponseViewElements : CoreResponseViewElements {
    public Button leftButton;
    public Button rightButton;
  }

  public class DmccCuedTaskSwitchingTaskViewConfig : ITaskViewConfig {
  }

  /// <summary>
  /// Shows the task's container while the task runs; it draws no feedback of its own.
  /// </summary>
  public class DmccCuedTaskSwitchingTaskView : GeneralTaskView, ITaskTrialFeedback {
    private CoreTaskViewElements _elements => Elements as CoreTaskViewElements;

    protected override bool DoPresent() {
      _elements.gameObject.SetActive(true);
      return false;
    }

    protected override bool DoDismiss() {
      return false;
    }

    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      done?.Invoke(this);
    }
  }

  public class DmccCuedTaskSwitchingStimulusViewConfig : ITaskViewConfig {
    public DmccCuedTaskSwitchingTaskConfig taskConfig;
    public DmccCuedTaskSwitchingDatasetItem item;
  }

  /// <summary>
  /// Shows the ITI display, the cue and the probe by the keys the trial sequence passes ("ITI",
  /// "Cue", "Probe"), in the stage's font, size and style.
  /// </summary>
  public class DmccCuedTaskSwitchingStimulusView : GeneralTaskView {
    private DmccCuedTaskSwitchingStimulusViewElements _elements => Elements as DmccCuedTaskSwitchingStimulusViewElements;
    private DmccCuedTaskSwitchingStimulusViewConfig _config => Config as DmccCuedTaskSwitchingStimulusViewConfig;

    protected override bool DoPresent() {
      _elements.container.gameObject.SetActive(true);
      _elements.itiDisplay.gameObject.SetActive(false);
      Show(_elements.cueText, null);
      Show(_elements.probeText, null);
      return false;
    }

    protected override bool DoDismiss() {
      _elements.container.gameObject.SetActive(false);
      return false;
    }

    public override void ShowElement(string key, object content = null) {
      if (key == "ITI") { _elements.itiDisplay.gameObject.SetActive(true); }
      else if (key == "Cue") { Show(_elements.cueText, _config.item.cue); }
      else if (key == "Probe") { Show(_elements.probeText, _config.item.probe); }
    }

    public override void HideElement(string key) {
      if (key == "ITI") { _elements.itiDisplay.gameObject.SetActive(false); }
      else if (key == "Cue") { Show(_elements.cueText, null); }
      else if (key == "Probe") { Show(_elements.probeText, null); }
    }

    /// <summary>
    /// A null text hides the label.
    /// </summary>
    private void Show(TMP_Text label, string text) {
      label.gameObject.SetActive(text != null);
      if (text == null) { return; }
      label.text = text;
      label.fontSize = _config.taskConfig.fontSize;
      label.fontStyle = _config.taskConfig.fontStyle;
      int font = (int)_config.taskConfig.fontName;
      if (font < _elements.fontAssets.Count) { label.font = _elements.fontAssets[font]; }
    }
  }

  public class DmccCuedTaskSwitchingResponseViewConfig : ITaskViewConfig {
    public DmccCuedTaskSwitchingTimingConfig timingConfig;
    public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
    public MuriFeedbackSettings feedbackSettings;
    public float enabledButtonAlpha = 1f;
    public float disabledButtonAlpha = 0.25f;
  }

  /// <summary>
  /// The left and right buttons, shown for "Response" and taking the first answer while the
  /// sequence waits for one: left answers 0, right 1. With keyboard input, the stage's first two
  /// keys answer for them.
  /// </summary>
  public class DmccCuedTaskSwitchingResponseView : GeneralTaskResponseView, ITaskTrialFeedback {
    private DmccCuedTaskSwitchingResponseViewElements _elements => Elements as DmccCuedTaskSwitchingResponseViewElements;
    private DmccCuedTaskSwitchingResponseViewConfig _config => Config as DmccCuedTaskSwitchingResponseViewConfig;

    private ISequenceResponseHandle<int> responseHandle;
    private Coroutine keyPolling;
    private double responseStartTime;
    private double responseStartTimeHardware;

    private Button[] Buttons => new[] { _elements.leftButton, _elements.rightButton };

    protected override bool DoPresent() {
      _elements.gameObject.SetActive(true);
      if (_elements.container != null) { _elements.container.gameObject.SetActive(true); }
      responseHandle = null;
      ShowButtons(false);
      return false;
    }

    protected override bool DoDismiss() {
      StopKeyPolling();
      ShowButtons(false);
      return false;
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
      keyPolling = _elements.StartCoroutine(PollKeys(GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString)));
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
    /// feedback for this outcome; otherwise the trial moves on at once.
    /// </summary>
    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      _trialFeedbackDone = done;
      responseHandle = null;
      StopKeyPolling();
      SetButtonsInteractable(false);

      var feedback = properties as DmccCuedTaskSwitchingFeedbackProperties;
      bool show = feedback != null
        && _config.timingConfig != null
        && _config.timingConfig.feedbackDuration > 0.00001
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

  /// <summary>
  /// The trial's sequence times out the answer, so the responder never does.
  /// </summary>
  public class DmccCuedTaskSwitchingResponder : GeneralTaskResponder {
    protected override bool CanTimeout() {
      return false;
    }

    protected override void DoFinishBegin() {
      base.DoFinishBegin();
      (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
    }
  }
}
