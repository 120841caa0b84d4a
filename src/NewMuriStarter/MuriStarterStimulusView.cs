using JALVOTIA.Core;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace NewMuriStarter {
/// <summary>
/// Shows the trial's stimulus text in the first text under the stimulus container (a container
/// without one gets a "StimulusText" text). The trial sequence shows it with "Stim" and hides it
/// with "Stim"; during "ITI" the container stays empty.
/// </summary>
public class MuriStarterStimulusView : GeneralTaskView {
    private CoreStimulusViewElements _elements => Elements as CoreStimulusViewElements;
    private MuriStarterStimulusViewConfig _config => Config as MuriStarterStimulusViewConfig;

    private TMP_Text StimulusText {
        get {
            if (_elements.container == null) {
                return null;
            }
            TMP_Text text = _elements.container.GetComponentInChildren<TMP_Text>(true);
            if (text == null) {
                var textObject = new GameObject("StimulusText");
                textObject.transform.SetParent(_elements.container, false);
                text = textObject.AddComponent<TextMeshProUGUI>();
            }
            return text;
        }
    }

    protected override bool DoPresent() {
        if (_elements.container != null) {
            _elements.container.gameObject.SetActive(true);
        }
        ShowStimulus(false);
        return false;
    }

    protected override bool DoDismiss() {
        ShowStimulus(false);
        return false;
    }

    public override void ShowElement(string key, object content = null) {
        if (key == "Stim") {
            ShowStimulus(true);
        }
    }

    public override void HideElement(string key) {
        if (key == "Stim") {
            ShowStimulus(false);
        }
    }

    /// <summary>
    /// The text is rewritten on every show, so it always holds the trial just configured.
    /// </summary>
    private void ShowStimulus(bool show) {
        TMP_Text text = StimulusText;
        if (text == null) {
            return;
        }
        text.text = show ? _config.itemConfig.stimulus : "";
        text.gameObject.SetActive(show);
    }
}
}
