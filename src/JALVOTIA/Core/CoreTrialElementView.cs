/*
 * Shows and hides one trial element's container and reports a button tap through
 * ElementEventHandler. Present and Dismiss each run a prepare step, then a Do step, then a done
 * step. Listeners are added after the container is shown and removed before it is hidden. Tapping
 * the default button records index 0 as the selection. Delayed callbacks run as coroutines on the
 * elements component.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;
using CoreTP;

namespace JALVOTIA.Core {
public class CoreTrialElementView {
	
	// "Protected" variables.
	protected int _selectedButtonNum;
	protected Action<CoreTrialElementView> _presentDone;
	protected Action<CoreTrialElementView> _dismissDone;
	
	public CoreTrialElementViewElements Elements { get; set; }
	public CoreTrialElementConfig Config { get; set; }
	public Action<CoreTrialElementView> ElementEventHandler { get; set; }
public virtual void Configure(CoreTrialElementConfig config) {
	Config = config;
}

/*
* Present
*/
public void Present(Action<CoreTrialElementView> presentDone=null) {
	_presentDone = presentDone;
	PreparePresent();
	// If DoPresent returns true, a subclass finishes the presentation later and must call
	// PresentDone itself.
	bool hasDelay = DoPresent();
	AddListeners();
	if (!hasDelay) {PresentDone();}
}

protected virtual void PreparePresent() {}
protected virtual void AddListeners() {
	if (null == Elements) {return;}
	if (null == Elements.DefaultButton()) {return;}
	RemoveListeners();
	// RemoveListeners first clears every onClick listener, so repeated Present calls leave exactly
	// one tap handler.
	Elements.DefaultButton().onClick.AddListener(() => {TappedButton(0);});
}

protected virtual bool DoPresent() {
	if (null != Elements && null != Elements.container) {
		Elements.container.gameObject.SetActive(true);
	}
	
	// -1 means nothing is selected yet; SelectedIntValue reports it until a tap replaces it.
	_selectedButtonNum = -1;
	return false;
}

protected void PresentDone() {
	_presentDone = null;
	DidPresent();
}

protected virtual void DidPresent() {}

/*
* Dismiss
*/
public void Dismiss(Action<CoreTrialElementView> dismissDone=null) {
	_dismissDone = dismissDone;
	RemoveListeners();
	// As with presenting, a DoDismiss override that returns true takes over calling DismissDone.
	if (!DoDismiss()) {DismissDone();}
}

protected virtual void RemoveListeners() {
	if (null == Elements) {return;}
	if (null == Elements.DefaultButton()) {return;}
	Elements.DefaultButton().onClick.RemoveAllListeners();
}

protected virtual bool DoDismiss() {
	RemoveListeners();
	if (null != Elements && null != Elements.container) {
		Elements.container.gameObject.SetActive(false);
	}
	return false;
}

protected void DismissDone() {
	_dismissDone = null;
}

/*
* Response
*/
protected virtual void TappedButton(int index) {
	// The index identifies the tapped button; only the default button, at index 0, is wired up
	// here.
	_selectedButtonNum = index;
	ResponseDone();
}

protected virtual void ResponseDone() {
	// The handler receives this view and can read the choice through SelectedIntValue.
	if (ElementEventHandler != null) {ElementEventHandler(this);}
}

public int SelectedIntValue() {
	return _selectedButtonNum;
}

public void SetElements(CoreTrialElementViewElements viewElements) {
	Elements = viewElements;
}

public void SetConfig(CoreTrialElementConfig config) {
	Config = config;
}

public void SetEventHandler(Action<CoreTrialElementView> eventHandler) {
	ElementEventHandler = eventHandler;
}

public virtual Coroutine RunAfterDelay(float timeInSeconds, Action callback) {
	if (null == Elements) return null;
	MonoBehaviour mono = Elements;
	if (null == mono) { return null; }
	// The coroutine runs on the elements component, so CancelCoroutine and CancelCoroutines stop
	// it there.
	return mono.StartCoroutine(RunAfterDelayCoroutine(timeInSeconds, callback));
}

public virtual void CancelCoroutines() {
	if (null == Elements) return;
	Elements.StopAllCoroutines();
}

public virtual void CancelCoroutine(Coroutine coroutine) {
	if (null == coroutine) return;
	if (null == Elements) return;
	Elements.StopCoroutine(coroutine);
}

protected virtual IEnumerator RunAfterDelayCoroutine(float timeInSeconds, Action callback) {
	// Waits at least one frame, even for a zero or negative delay, and then until Time.time
	// reaches the end; for example, 0.5 s started at 10.0 fires on the first frame at or after
	// 10.5.
	float endTime = Time.time + timeInSeconds;
	
	do {
		yield return null;
	} while (Time.time < endTime);
	
	callback.Invoke();
}
}
}
