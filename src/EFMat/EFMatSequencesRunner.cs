using System;
using UnityEngine;
using KAUI;

namespace EFMat
{
public interface IEFMatSequencesRunnerDelegate
{
    void WillRunSequence(TKeyframeSequence sequence);
    void DidRunSequence(TKeyframeSequence sequence);
    /// <summary>
    /// Default interface method: implementers that don't override it always allow the next
    /// sequence.
    /// </summary>
    bool CanRunNext(TKeyframeSequence sequence) { return true; }
}

// Could be used in an Activity, View, etc. Just run sequences until we're done.
public class EFMatSequencesRunner
{

public IEFMatSequencesRunnerDelegate runnerDelegate;

System.Collections.Generic.List<TKeyframeSequence> _sequences;
Action _done;
bool _running;
int _index;

public void RunSequences(System.Collections.Generic.List<TKeyframeSequence> sequences, Action done) {
    _sequences = sequences;
    _done = done;
    _running = true;
    PlayNext(null);
}

void PlayNext(TKeyframeSequence sequence) {
    // Null starts a run at index 0. Otherwise the run resumes after the position just played, so a
    // sequence listed twice resumes after the occurrence that finished.
    var index = sequence == null ? 0 : _index + 1;
    // The delegate is asked before every step, including the first one with null. A refusal ends
    // the whole run.
    var runnerPreventsNext = runnerDelegate != null && !runnerDelegate.CanRunNext(sequence);
    if (runnerPreventsNext || index >= _sequences.Count) {
        PlayDone();
        return;
    }
    var next = _sequences[index];
    _index = index;
    runnerDelegate?.WillRunSequence(next);
    next.Play(PlaySequenceDone);
}

void PlaySequenceDone(TKeyframeSequence sequence) {
    runnerDelegate?.DidRunSequence(sequence);
    PlayNext(sequence);
}

void PlayDone() {
    _running = false;
    // Cleared before invoking, so a done callback that starts a new run keeps its own done action.
    var done = _done;
    _done = null;
    done?.Invoke();
}

public void Stop() {
    if (!_running)
        return;
}

public bool Running() {
    return _running;
}

}
}
