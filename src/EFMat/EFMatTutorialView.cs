/*
 * Shows a tutorial container and plays its keyframe sequences one after another through an
 * EFMatSequencesRunner, reporting completion through ViewEventHandler. DoPresent shows the
 * container and schedules a two-second fallback. Play marks that play has started, so the fallback
 * does nothing. It then either runs the sequences or, when the list is null or empty, reports
 * completion at once. The view serves as the runner's delegate, with empty virtual hooks for
 * subclasses.
 */
using System;
using UnityEngine;
using TaskPattern;
using Stimuli;
using KAUI;
using UnityEngine.UI;

namespace EFMat
{

public class EFMatTutorialView : GeneralTaskView, IEFMatSequencesRunnerDelegate
{

//==========================================================
// MARK: - Protected Properties

protected EFMatSequencesRunner _sequencesRunner;
private bool _playStarted;
/// <summary>
/// Null when Elements is of another type, because of the as cast.
/// </summary>
protected EFMatTutorialViewElements _elements => Elements as EFMatTutorialViewElements;

//==========================================================
// MARK: - GeneralTaskView


protected override bool DoPresent() {
    _elements.container.gameObject.SetActive(true);
    // ViewEventHandler fires two seconds after the container is shown, unless Play has been
    // called, in which case the sequences report completion.
    _playStarted = false;
    RunAfterDelay(2f, TmpDone);
    return false;
}

void TmpDone() {
    Debug.Log("[EFMatTutorialView] TmpDone");
    if (_playStarted)
        return;
    ViewEventHandler?.Invoke(this);
}

protected override bool DoDismiss() {
    _elements.container.gameObject.SetActive(false);
    return false;
}

//==========================================================
// MARK: - Public

public virtual void Play() {
    Debug.Log("[EFMatTutorialView] Play\n");
    _playStarted = true;
    var noSequences = _elements.sequences == null || _elements.sequences.Count <= 0;
    if (noSequences) {
        PlaySequencesDone();
        return;
    }
    // Created on the first Play that has sequences and reused afterwards.
    if (_sequencesRunner == null)
        _sequencesRunner = new EFMatSequencesRunner();
    _sequencesRunner.runnerDelegate = this;
    _sequencesRunner.RunSequences(_elements.sequences, PlaySequencesDone);
}

public virtual void WillRunSequence(TKeyframeSequence sequence) { }
public virtual void DidRunSequence(TKeyframeSequence sequence) { }

//==========================================================
// MARK: - Protected

protected virtual void PlaySequencesDone() {
    ViewEventHandler?.Invoke(this);
}

protected virtual void SequenceDone(TKeyframeSequence sequence) {
    Debug.Log("[EFMatTutorialView] SequenceDone\n");
}

}
}
