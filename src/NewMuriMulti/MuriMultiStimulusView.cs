/*
 * Shows the stimuli of a multi-item trial. DoPresent stamps the cue and probe times and starts an
 * async sequence that shows the container, shows the focus marker for 2 s, fills the left, centre
 * and right slots from the item config, and then calls PresentDone. One shared CoreTimer serves
 * every delay and is cancelled before each reuse. Trial feedback only hides the three slots and
 * completes at once. The getters expose the Epoch times that MuriMultiTask.EvaluateTrial copies
 * into the trial result.
 */
using UnityEngine;
using TaskPattern;
using System;
using UnityEngine.UI;
using CoreTP;
using TMPro;
using Cysharp.Threading.Tasks;
using RALNOFEN.Utility;
using JALVOTIA.Core;

namespace NewMuriMulti {
  public class MuriMultiStimulusView: GeneralTaskView,  ITaskTrialFeedback {

    /// <summary>
    /// Epoch time when the three stimuli were shown, after the focus delay.
    /// </summary>
    private double stimPresentationTime;
    /// <summary>
    /// Cue and probe times are both set in DoPresent, so they are equal and come before
    /// stimPresentationTime by the focus time, which is at least 2 s.
    /// </summary>
    private double presentCue;
    private double presentProbe;
    /// <summary>
    /// Set at the start of ShowFocus, which runs synchronously from DoPresent until its first
    /// await, so it is taken in the same call as presentCue.
    /// </summary>
    private double presentBorder;

    private MuriMultiStimulusViewElements _elements { get { return Elements as MuriMultiStimulusViewElements; } }
    private MuriMultiStimulusViewConfig _config { get { return Config as MuriMultiStimulusViewConfig; } }

    private CoreTimer _delayTimer;
    private Action<ITaskTrialFeedback> _feedbackDone;

    /// <summary>
    /// Returns true and signals completion later through PresentDone at the end of
    /// PlayPresentationSequence; Forget lets that sequence run without DoPresent awaiting it.
    /// </summary>
    protected override bool DoPresent() {
      presentCue = Epoch.Time;
      presentProbe = Epoch.Time;
      PlayPresentationSequence().Forget();
      return true;
    }

    protected override bool DoDismiss() {
      _elements.container.gameObject.SetActive(false);
      return false;
    }

    private async UniTaskVoid PlayPresentationSequence() {
      _elements.container.gameObject.SetActive(true);
      await ShowFocus();
      ShowStims();
      PresentDone();
    }

    private async UniTask<bool> ShowFocus() {
      presentBorder = Epoch.Time;
      await DelayTimer().StartDelay(0.0f);
      _elements.foucs.gameObject.SetActive(true);
      await DelayTimer().StartDelay(2.0f);
      _elements.foucs.gameObject.SetActive(false);
      return true;
    }

    /// <summary>
    /// Slot i reads stimConfigs[i] (0 left, 1 centre, 2 right), so the item config needs at least
    /// three entries, and each bottomLabelColor must be a key of colorDictionary. The image object
    /// is hidden when the sprite is null, although the null sprite is still assigned.
    /// </summary>
    private void ShowStims() {
      stimPresentationTime = Epoch.Time;
      _elements.stimLeft.gameObject.SetActive(true);
      _elements.stimLeft.image.gameObject.SetActive(_config.itemConfig.stimConfigs[0].sprite != null);
      _elements.stimLeft.image.sprite = _config.itemConfig.stimConfigs[0].sprite;
      _elements.stimLeft.label.text = _config.itemConfig.stimConfigs[0].label;
      _elements.stimLeft.topLabel.text = _config.itemConfig.stimConfigs[0].topLabel;
      _elements.stimLeft.bottomLabel.text = _config.itemConfig.stimConfigs[0].bottomLabel;
      _elements.stimLeft.bottomLabel.color = _config.itemConfig.colorDictionary[_config.itemConfig.stimConfigs[0].bottomLabelColor];

      _elements.stimCenter.gameObject.SetActive(true);
      _elements.stimCenter.image.gameObject.SetActive(_config.itemConfig.stimConfigs[1].sprite != null);
      _elements.stimCenter.image.sprite = _config.itemConfig.stimConfigs[1].sprite;
      _elements.stimCenter.label.text = _config.itemConfig.stimConfigs[1].label;
      _elements.stimCenter.topLabel.text = _config.itemConfig.stimConfigs[1].topLabel;
      _elements.stimCenter.bottomLabel.text = _config.itemConfig.stimConfigs[1].bottomLabel;
      _elements.stimCenter.bottomLabel.color = _config.itemConfig.colorDictionary[_config.itemConfig.stimConfigs[1].bottomLabelColor];

      _elements.stimRight.gameObject.SetActive(true);
      _elements.stimRight.image.gameObject.SetActive(_config.itemConfig.stimConfigs[2].sprite != null);
      _elements.stimRight.image.sprite = _config.itemConfig.stimConfigs[2].sprite;
      _elements.stimRight.label.text = _config.itemConfig.stimConfigs[2].label;
      _elements.stimRight.topLabel.text = _config.itemConfig.stimConfigs[2].topLabel;
      _elements.stimRight.bottomLabel.text = _config.itemConfig.stimConfigs[2].bottomLabel;
      _elements.stimRight.bottomLabel.color = _config.itemConfig.colorDictionary[_config.itemConfig.stimConfigs[2].bottomLabelColor];
    }

    private void ClearStims() {
      _elements.stimLeft.gameObject.SetActive(false);
      _elements.stimCenter.gameObject.SetActive(false);
      _elements.stimRight.gameObject.SetActive(false);
    }

    /// <summary>
    /// Cancelling first means a new delay never overlaps one still pending on the shared timer; the
    /// timer is created on first use and reused after that.
    /// </summary>
    private CoreTimer DelayTimer() {
      _delayTimer?.Cancel();
      if (_delayTimer == null) {
        _delayTimer = new CoreTimer();
      }
      return _delayTimer;
    }

    private void CancelDelayTimer() {
      _delayTimer?.Cancel();
    }

    /// <summary>
    /// Stores the callback and then calls FeedbackDone straight away, so feedback takes no time.
    /// </summary>
    public void PresentTrialFeedback(ITaskTrialFeedbackProperties properties, Action<ITaskTrialFeedback> done) {
      _feedbackDone = done;
      ClearStims();
      FeedbackDone();
    }

    public double GetPresentationTime() {
      return stimPresentationTime;
    }
    public double GetPresentCueTime() {
      return presentCue;
    }
    public double GetPresentProbeTime() {
      return presentProbe;
    }
    public double GetPresentBorderTime() {
      return presentBorder;
    }

    /// <summary>
    /// The callback is cleared before it is invoked, so it runs at most once even if FeedbackDone
    /// is called again.
    /// </summary>
    private void FeedbackDone() {
      Action<ITaskTrialFeedback> done = _feedbackDone;
      _feedbackDone = null;
      done?.Invoke(this);
    }
  }
}
