/*
 * Shows the single response button for a reading trial and reports its tap back to the trial
 * sequence. DoPresent stamps the start time and clears the response handle. The sequence then
 * hands over a handle through OnSequenceResponseNeeded and enables the button through ShowElement.
 * A tap records the response time and answers the handle with 0, while an abort answers it with -1
 * after attaching the request. Trial feedback completes at once without showing anything.
 */
using System;
using UnityEngine;
using MoreMountains.Feedbacks;
using UnityEngine.Events;
using DG.Tweening;
using CoreSequence;
using NewMuri;
using RALNOFEN.Utility;

using NewMNRead;

namespace NewMNRead {
public interface INewMNReadResponseSource {
	double GetResponseTime();

	double GetResponseStartTime();
}

public class NewMNReadTaskResponseView: TaskPattern.GeneralTaskResponseView, TaskPattern.ITaskTrialFeedback,
	INewMNReadResponseSource {
	protected CoreSequence.ISequenceResponseHandle<int> responseHandle;
	private double responseTime;
	private double responseStartTime;
	protected Action<TaskPattern.ITaskTrialFeedback> _feedbackDone;

	// Convenient accessor for correctly-typed Elements member.
	NewMNReadTaskResponseViewElements _elements => Elements as NewMNReadTaskResponseViewElements;
	NewMNReadTaskResponseViewConfig _config => Config as NewMNReadTaskResponseViewConfig;

	public double GetResponseTime() => responseTime;

	public double GetResponseStartTime() => responseStartTime;

	protected override bool DoPresent() {
		_elements.container.gameObject.SetActive(true);
		_selectedButtonNum = -1;

		// reset flags
		responseStartTime = Epoch.Time;
		responseHandle = null;

		return false;
	}

	protected override void AddListeners() {
		// Clearing first keeps repeated calls from stacking handlers on the button.
		RemoveListeners();

		_elements.button.onClick.AddListener(() => {
			// Passes the selected index, which DoPresent resets to -1.
			TappedButton(_selectedButtonNum);
		});
	}

	protected override void RemoveListeners() {
		_elements.button.onClick.RemoveAllListeners();
	}

	protected override void TappedButton(int index) {
		// record response info - because we just want to make sure nothing happens after the button takes input
		RecordResponse();
		responseHandle?.Respond(0);
		base.TappedButton(index);
	}

	void RecordResponse() {
		// Stores the tap's Epoch timestamp, not a duration.
		responseTime = Epoch.Time;
	}

	public void PresentTrialFeedback(TaskPattern.ITaskTrialFeedbackProperties properties, Action<TaskPattern.ITaskTrialFeedback> done) {
		_feedbackDone = done;
		FeedbackDone();
	}

	void FeedbackDone() {
		// Cleared after invoking, so a done callback fires only once.
		_feedbackDone?.Invoke(this);
		_feedbackDone = null;
	}

	public override void ShowElement(string key, object content = null) {
		if (key=="Response") {
			_elements.button.enabled = true;
		}
	}

	public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle) {
		if (key=="Response") {
			// The cast through object works only when T is int; other types throw.
			this.responseHandle = (ISequenceResponseHandle<int>)(object)responseHandle;
		}
	}

	public override void HideElement(string key) {
		if (key=="Response") {
			_elements.button.enabled = false;
		}
	}


	protected override void RequestAbort(TaskPattern.AbortRequest abortRequest) {
		responseHandle?.SetAbortRequest(abortRequest);
		responseHandle?.Respond(-1);
	}
}

public class NewMNReadTaskResponseViewConfig: TaskPattern.ITaskViewConfig {
	public NewMNReadTaskViewItemConfig ItemConfig;
}

public class NewMNReadTaskResponseViewElements: TaskPattern.GeneralTaskResponseViewElements {
	public MuriFeedbackViewElements feedbackElements;
}
} // NewMNRead
