using System;
using System.Collections;
using System.Collections.Generic;
using JALVOTIA.Core;
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace NewDmccSternberg
{
  public class DmccSternbergResponseViewConfig : ITaskViewConfig
  {
    public DmccSternbergItemConfig itemConfig;
    public GeneralTaskResponseKeyboardInputConfig keyboardInputConfig;
    public float enabledButtonAlpha = 1f;
    public float disabledButtonAlpha = 0.25f;
  }

  /// <summary>
  /// The yes and no buttons, shown from the probe's onset until the first answer; with keyboard
  /// input, the stage's first two keys answer for them.
  /// </summary>
  public class DmccSternbergResponseView : GeneralTaskResponseView, ITaskTrialFeedback
  {
    private DmccSternbergResponseViewElements _elements => Elements as DmccSternbergResponseViewElements;
    private DmccSternbergResponseViewConfig _config => Config as DmccSternbergResponseViewConfig;

    private bool acceptingInput;
    private Coroutine keyPolling;
    private double responseStartTime;
    private double responseTime;

    private Button[] Buttons => new[] { _elements.yesButton, _elements.noButton };

    protected override bool DoPresent()
    {
      base.DoPresent();
      responseStartTime = Epoch.Time;
      responseTime = -1;
      acceptingInput = true;
      SetButtons(true);
      StartKeyPolling();
      return false;
    }

    protected override bool DoDismiss()
    {
      acceptingInput = false;
      StopKeyPolling();
      SetButtons(false);
      return base.DoDismiss();
    }

    protected override void AddListeners()
    {
      RemoveListeners();
      _elements.yesButton.onClick.AddListener(() => Answer(0));
      _elements.noButton.onClick.AddListener(() => Answer(1));
    }

    protected override void RemoveListeners()
    {
      foreach (Button button in Buttons) { button.onClick.RemoveAllListeners(); }
    }

    /// <summary>
    /// Only the first answer of a trial counts.
    /// </summary>
    private void Answer(int index)
    {
      if (!acceptingInput) { return; }
      acceptingInput = false;
      responseTime = Epoch.Time;
      StopKeyPolling();
      foreach (Button button in Buttons) { button.interactable = false; }
      TappedButton(index);
    }

    /// <summary>
    /// A button that can't answer is drawn at the stage's disabled opacity.
    /// </summary>
    private void SetButtons(bool show)
    {
      float alpha = show ? _config.enabledButtonAlpha : _config.disabledButtonAlpha;
      foreach (Button button in Buttons)
      {
        button.gameObject.SetActive(show);
        button.interactable = show;
        CanvasGroup group = button.GetComponent<CanvasGroup>();
        if (group != null) { group.alpha = alpha; }
      }
    }

    private void StartKeyPolling()
    {
      GeneralTaskResponseKeyboardInputConfig keyboard = _config.keyboardInputConfig;
      if (keyboard == null || !keyboard.keyboardInputsEnabled) { return; }
      StopKeyPolling();
      keyPolling = _elements.StartCoroutine(PollKeys(GeneralResponseKeyboardUtils.ParseToKeyCodeList(keyboard.keyListString)));
    }

    private void StopKeyPolling()
    {
      if (keyPolling == null) { return; }
      _elements.StopCoroutine(keyPolling);
      keyPolling = null;
    }

    private IEnumerator PollKeys(List<KeyCode> keys)
    {
      while (acceptingInput)
      {
        for (int i = 0; i < keys.Count && i < 2; i++)
        {
          if (Input.GetKeyDown(keys[i]))
          {
            keyPolling = null;
            Answer(i);
            yield break;
          }
        }
        yield return null;
      }
      keyPolling = null;
    }

    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done)
    {
      acceptingInput = false;
      StopKeyPolling();
      SetButtons(false);
      done?.Invoke(this);
    }

    public double GetResponseStartTime()
    {
      return responseStartTime;
    }

    /// <summary>-1 until an answer is given.</summary>
    public double GetResponseTime()
    {
      return responseTime;
    }
  }
}
