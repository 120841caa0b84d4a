/*
 * Shows a panel of title, body and tip text taken from its config. It finishes when the continue
 * button is tapped or, if the config asks for it, after a timed delay. Both paths go through
 * ViewDone, which stops any pending timer and invokes the action set through SetDoneAction.
 * Subclasses hook in through PresentAux, DismissAux and ShowContainers.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using TaskPattern;

namespace EFMat {
public class EFMatInfoView : GeneralTaskView
{
    Coroutine _autoContinueDelayCoroutine;
    
    protected EFMatInfoViewElements    _elements => Elements as EFMatInfoViewElements;
    protected EFMatInfoViewConfig      _config => Config as EFMatInfoViewConfig; 
    /// <summary>
    /// Null when the elements are absent, so setting up and removing listeners is skipped.
    /// </summary>
    protected Button ContinueButton => _elements == null ? null : _elements.continueButton;    
    protected Action DoneAction { get; private set; } 

    //
    // Present
    //

    protected override bool DoPresent()
    {
        ShowContainers(true);
        // Config is applied after the containers are shown, and applying it is also what starts
        // the auto-continue timer.
        ApplyConfig();
        PresentAux();
        return false;        
    }
    
    //
    // Dismiss
    //

    protected override bool DoDismiss()
    {
        // DoneAction is cleared first and any pending timer is cancelled, so nothing is invoked after dismissal.
        DoneAction = null;
        CancelAutoContinueDelay();
        
        DismissAux();
        ShowContainers(false);
        return false;        
    }
    
    protected virtual void ShowContainers(bool show)
    {
        _elements.content.gameObject.SetActive(show);
    }
    
    //
    // Config utilities
    //

    protected void ApplyConfig()
    {
        // Without a config, the text is left as it was and no timer starts.
        if (_config == null) return;

        SetTitle(_config.title);
        SetBody(_config.body);
        SetTip(_config.tip);
        SetButtonLabel(_config.buttonLabel);
        
        StartAutoContinueDelay();
    }

    protected virtual void PresentAux()
    {
    }

    protected virtual void DismissAux()
    {
    }
    
    //
    // Content elements
    //

    public void SetTitle(string title)
    {   
        // Each setter skips an absent text element, but _elements itself must be set.
        if (_elements.title == null) return;
        _elements.title.text = title;
    }

    public void SetBody(string body)
    {
        if (_elements.body == null) return;
        _elements.body.text = body;
    }

    public void SetTip(string tip)
    {
        if (_elements.tip == null) return;
        _elements.tip.text = tip;
    }
    
    public void SetButtonLabel(string buttonLabel)
    {
    }
    
    //
    // Delay 
    //
    
    protected void StartAutoContinueDelay()
    {
        // _config must be non-null here; ApplyConfig checks it before calling.
        if (_config.autoContinueAfterDelay == false) return;
        
        // Cancelling first keeps at most one timer pending when the view is presented again.
        CancelAutoContinueDelay();
        _autoContinueDelayCoroutine = RunAfterDelay(_config.autoContinueDelayDuration, AutoContinueDelayDone);
    }

    protected void CancelAutoContinueDelay()
    {
        if (_autoContinueDelayCoroutine == null) return;
        CancelCoroutine(_autoContinueDelayCoroutine);
        _autoContinueDelayCoroutine = null;
    }

    protected virtual void AutoContinueDelayDone()
    {
        ViewDone();
    }
    
    public EFMatInfoView SetDoneAction(Action done)
    {
        DoneAction = done;
        return this;
    }
    
    //
    // User Input Events
    //

    protected override void AddListeners()
    {
        if (ContinueButton == null) return;
        
        // Removing first stops a repeated AddListeners call from registering TappedButton twice.
        // RemoveAllListeners clears every listener on the button, including any added outside this
        // view.
        RemoveListeners();
        ContinueButton.onClick.AddListener(TappedButton);
    }

    protected override void RemoveListeners()
    {
        if (ContinueButton == null) return;
        ContinueButton.onClick.RemoveAllListeners();
    }

    //
    // Events
    //

    protected void TappedButton()
    {
        ViewDone();
    }

    protected void ViewDone()
    {
        CancelAutoContinueDelay();
        DoneAction?.Invoke();
    }
}
}
