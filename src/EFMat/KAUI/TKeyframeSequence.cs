using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace KAUI
{
/// <summary>
/// Receives the named events of a playing sequence. The sequence waits at the event until
/// eventHandled is called with the node.
/// </summary>
public interface ITKeyframeSequenceEventDelegate
{
    void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled);
}

/// <summary>
/// A named event at a time in a sequence.
/// </summary>
[Serializable]
public class TKeyframeSequenceEventNode
{
    public string eventName;
    /// <summary>Seconds from the start of the sequence.</summary>
    public float time;
}

/// <summary>
/// A scripted animation: its event nodes are played in time order on the frame loop. At each node
/// the sequence hands the event to its delegate and resumes when the delegate reports it handled;
/// without a delegate it goes straight on. Play reports done after the last node and the remaining
/// duration.
/// </summary>
public class TKeyframeSequence : MonoBehaviour
{
    public string id;
    public float duration;
    public List<TKeyframeSequenceEventNode> events = new List<TKeyframeSequenceEventNode>();

    public ITKeyframeSequenceEventDelegate sequenceEventDelegate;

    Action<TKeyframeSequence> _done;
    Coroutine _playing;
    bool _waitingForEvent;

    public bool IsPlaying { get { return _playing != null; } }

    public void Play(Action<TKeyframeSequence> done)
    {
        Stop();
        _done = done;
        _playing = StartCoroutine(PlayNodes());
    }

    public void Stop()
    {
        if (_playing != null) StopCoroutine(_playing);
        _playing = null;
        _waitingForEvent = false;
    }

    IEnumerator PlayNodes()
    {
        float elapsed = 0f;
        var nodes = new List<TKeyframeSequenceEventNode>(events ?? new List<TKeyframeSequenceEventNode>());
        nodes.Sort((a, b) => a.time.CompareTo(b.time));

        foreach (var node in nodes)
        {
            if (node.time > elapsed)
            {
                yield return new WaitForSeconds(node.time - elapsed);
                elapsed = node.time;
            }

            if (sequenceEventDelegate == null) continue;

            _waitingForEvent = true;
            var waitedNode = node;
            sequenceEventDelegate.SequenceEvent(this, node, handled => { if (handled == waitedNode) _waitingForEvent = false; });
            while (_waitingForEvent) yield return null;
        }

        if (duration > elapsed) yield return new WaitForSeconds(duration - elapsed);

        _playing = null;
        var done = _done;
        _done = null;
        done?.Invoke(this);
    }
}
}
