using System;
using RALNOFEN.UI;
using RALNOFEN.UI.Panels;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows an instructions stage: its header and body, and a continue button that ends the stage.
/// The skip button shows when the stage's skip type allows it, and ends the stage the same way.
/// </summary>
public class InstructionsPanel : ModePanel
{
    [SerializeField] private Text headerText;
    [SerializeField] private Text bodyText;
    [SerializeField] private Button continueButton;
    [SerializeField] private Button skipButton;

    private InstructionsStageInfo stageInfo;
    private Action finishedCallback;

    private void Awake()
    {
        continueButton.onClick.AddListener(() => Finish(false));
        skipButton.onClick.AddListener(() => Finish(true));
        SetLabel(continueButton, "Continue");
        SetLabel(skipButton, "Skip");
    }

    private static void SetLabel(Button button, string label)
    {
        Text text = button.GetComponentInChildren<Text>(true);
        if (text == null)
        {
            var textObject = new GameObject("Text");
            textObject.transform.SetParent(button.transform, false);
            text = textObject.AddComponent<Text>();
        }
        text.text = label;
    }

    public void Show(InstructionsStageInfo stageInfo, Action finishedCallback)
    {
        this.stageInfo = stageInfo;
        this.finishedCallback = finishedCallback;
        headerText.text = stageInfo.HeaderText ?? "";
        bodyText.text = stageInfo.InstructionsText ?? "";
        skipButton.gameObject.SetActive(stageInfo.SkipCheckType != null && stageInfo.SkipCheckType.ShowSkipButton);
    }

    private void Finish(bool skipped)
    {
        // One press ends the stage; a second press before the panel hides does nothing.
        Action callback = finishedCallback;
        finishedCallback = null;
        if (callback == null) return;
        stageInfo?.SkipCheckType?.SetSkipPressed(skipped);
        callback();
    }

    public override void FocusAcquired() { }

    public override void FocusLost() { }
}
