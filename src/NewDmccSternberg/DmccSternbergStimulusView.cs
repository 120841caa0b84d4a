using System.Collections;
using JALVOTIA.Core;
using RALNOFEN.Utility;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace NewDmccSternberg
{
  public class DmccSternbergStimulusViewConfig : ITaskViewConfig
  {
    public DmccSternbergItemConfig itemConfig;
    public DmccSternbergTimingConfig timingConfig;
  }

  /// <summary>
  /// Shows the first list, the second list, a blank delay, then the probe. The presentation is
  /// done at the probe's onset, so the answer buttons come with it; the probe itself stays for
  /// probeDuration.
  /// </summary>
  public class DmccSternbergStimulusView : GeneralTaskView
  {
    private DmccSternbergStimulusViewElements _elements => Elements as DmccSternbergStimulusViewElements;
    private DmccSternbergStimulusViewConfig _config => Config as DmccSternbergStimulusViewConfig;

    private Coroutine _timeline;
    private double _presentationTime = -1;

    protected override bool DoPresent()
    {
      _elements.container.gameObject.SetActive(true);
      ShowOnly(null);
      _timeline = _elements.StartCoroutine(Timeline());
      return true;
    }

    protected override bool DoDismiss()
    {
      if (_timeline != null) { _elements.StopCoroutine(_timeline); _timeline = null; }
      ShowOnly(null);
      _elements.container.gameObject.SetActive(false);
      return false;
    }

    private IEnumerator Timeline()
    {
      DmccSternbergItemConfig item = _config.itemConfig;
      DmccSternbergTimingConfig timing = _config.timingConfig;

      Show(_elements.list1Text, string.Join(" ", item.list1), item.stimulusSet != null ? item.stimulusSet.list1Color : Color.black);
      yield return new WaitForSeconds((float)timing.list1Duration);
      Show(_elements.list2Text, string.Join(" ", item.list2), item.stimulusSet != null ? item.stimulusSet.list2Color : Color.black);
      yield return new WaitForSeconds((float)timing.list2Duration);
      ShowOnly(null);
      yield return new WaitForSeconds((float)timing.delay);
      Show(_elements.probeText, item.probe, item.stimulusSet != null ? item.stimulusSet.probeColor : Color.black);
      _presentationTime = Epoch.Time;
      PresentDone();
      yield return new WaitForSeconds((float)timing.probeDuration);
      ShowOnly(null);
      _timeline = null;
    }

    private void Show(TMP_Text text, string value, Color color)
    {
      ShowOnly(text);
      text.text = value;
      text.color = color;
    }

    private void ShowOnly(TMP_Text shown)
    {
      foreach (TMP_Text text in new TMP_Text[] { _elements.list1Text, _elements.list2Text, _elements.probeText })
      {
        text.gameObject.SetActive(text == shown);
      }
    }

    /// <summary>
    /// The probe's onset in epoch milliseconds, -1 before the first probe.
    /// </summary>
    public double GetPresentationTime()
    {
      return _presentationTime;
    }
  }
}
