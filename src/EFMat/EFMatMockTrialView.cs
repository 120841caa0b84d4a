using UnityEngine.UI;
using TaskPattern;

namespace EFMat
{
/// <summary>
/// A still picture of a trial, shown while the task is explained. A tap on its continue button
/// reports the view to ViewEventHandler.
/// </summary>
public class EFMatMockTrialView : GeneralTaskView
{
    EFMatMockTrialViewElements _mockElements => Elements as EFMatMockTrialViewElements;

    protected Button ContinueButton => _mockElements == null ? null : _mockElements.continueButton;

    protected override bool DoPresent()
    {
        if (_mockElements != null && _mockElements.container != null) _mockElements.container.gameObject.SetActive(true);
        return false;
    }

    protected override bool DoDismiss()
    {
        if (_mockElements != null && _mockElements.container != null) _mockElements.container.gameObject.SetActive(false);
        return false;
    }

    protected override void AddListeners()
    {
        if (ContinueButton == null) return;
        RemoveListeners();
        ContinueButton.onClick.AddListener(TappedContinue);
    }

    protected override void RemoveListeners()
    {
        if (ContinueButton == null) return;
        ContinueButton.onClick.RemoveListener(TappedContinue);
    }

    protected void TappedContinue()
    {
        ViewEventHandler?.Invoke(this);
    }

    /// <summary>Shows what a default trial looks like.</summary>
    public virtual void ShowDefaultTrial()
    {
    }
}
}
