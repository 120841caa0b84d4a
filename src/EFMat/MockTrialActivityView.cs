using System;
using KAUI;
using TaskPattern;

namespace EFMat
{
/// <summary>
/// Plays a mock trial: presents the mock trial view and the info view, then runs the keyframe
/// sequences, whose named events drive the mock trial ("nfo-KEY" shows KEY's message in the info
/// bubble, "nfo-hide" hides it). The view reports done through ViewEventHandler (ViewDone), after
/// the sequences, the auto-continue delay, or a tap on the mock trial, as its config says.
/// </summary>
public class MockTrialActivityView : EFMatTroActivityView, IEFMatSequencesRunnerDelegate, ITKeyframeSequenceEventDelegate
{
    MockTrialActivityViewElements _activityElements => Elements as MockTrialActivityViewElements;
    MockTrialActivityViewConfig _activityConfig => Config as MockTrialActivityViewConfig;

    protected TKeyframeSequenceEventNode _eventNode;
    protected Action<TKeyframeSequenceEventNode> _eventHandled;

    protected EFMatSequencesRunner _sequencesRunner;

    public EFMatMockTrialView MockTrialView { get; protected set; }
    protected EFMatInfoView InfoView { get; private set; }
    protected EFMatBubbleInfoView BubbleView { get; private set; }

    bool _done;

    public MockTrialActivityView SetMockTrialView(EFMatMockTrialView mockTrialView)
    {
        MockTrialView = mockTrialView;
        return this;
    }

    //
    // Present / dismiss
    //

    protected override bool DoPresent()
    {
        _done = false;
        base.DoPresent();

        if (MockTrialView != null)
        {
            MockTrialView.ViewEventHandler = v => OnMockTrialDone();
            MockTrialView.Present();
        }

        if (_activityElements != null && _activityElements.infoViewElements != null)
        {
            InfoView = new EFMatInfoView();
            InfoView.SetElements(_activityElements.infoViewElements);
            InfoView.SetConfig(_activityConfig?.infoViewConfig);
        }

        if (_activityElements != null && _activityElements.bubbleViewElements != null)
        {
            BubbleView = new EFMatBubbleInfoView();
            BubbleView.SetElements(_activityElements.bubbleViewElements);
        }

        return false;
    }

    protected override bool DoDismiss()
    {
        _sequencesRunner?.Stop();
        InfoView?.Dismiss();
        BubbleView?.Dismiss();
        MockTrialView?.Dismiss();
        return base.DoDismiss();
    }

    //
    // Play
    //

    public override void Play()
    {
        if (InfoView != null)
        {
            InfoView.Present();
            SetInfoDoneAction();
        }
        BubbleView?.Present();

        if (_activityConfig != null && _activityConfig.autoContinueAfterDelay)
        {
            RunAfterDelay(_activityConfig.autoContinueDelayDuration, ViewDone);
        }

        StartSequences();
    }

    /// <summary>By default the sequences start with the view; subclasses may start them later.</summary>
    protected virtual void StartSequences()
    {
        PlaySequences();
    }

    /// <summary>By default a tap on the info view's button only hides the info view.</summary>
    protected virtual void SetInfoDoneAction()
    {
        InfoView?.SetDoneAction(PlayInfoOutSequence);
    }

    protected void PlayInfoOutSequence()
    {
        InfoView?.Dismiss();
    }

    protected void PlaySequences()
    {
        var sequences = _activityElements == null ? null : _activityElements.sequences;
        if (sequences == null || sequences.Count == 0)
        {
            PlaySequencesDone();
            return;
        }

        if (_sequencesRunner == null) _sequencesRunner = new EFMatSequencesRunner();
        _sequencesRunner.runnerDelegate = this;
        _sequencesRunner.RunSequences(sequences, PlaySequencesDone);
    }

    void PlaySequencesDone()
    {
        DoPlaySequencesDone();
    }

    protected virtual void DoPlaySequencesDone()
    {
        if (_activityConfig == null || _activityConfig.autoContinueAfterSequences) ViewDone();
    }

    /// <summary>A tap on the mock trial's continue button.</summary>
    protected virtual void OnMockTrialDone()
    {
        ViewDone();
    }

    /// <summary>Reports the view done once per presentation.</summary>
    protected void ViewDone()
    {
        if (_done) return;
        _done = true;
        ViewEventHandler?.Invoke(this);
    }

    //
    // Sequences
    //

    public virtual void WillRunSequence(TKeyframeSequence sequence)
    {
        sequence.sequenceEventDelegate = this;
    }

    public virtual void DidRunSequence(TKeyframeSequence sequence)
    {
    }

    public virtual bool CanRunNext(TKeyframeSequence sequence)
    {
        return true;
    }

    public virtual void SequenceEvent(TKeyframeSequence sequence, TKeyframeSequenceEventNode node, Action<TKeyframeSequenceEventNode> eventHandled)
    {
        _eventNode = node;
        _eventHandled = eventHandled;

        ShowNFOBubble(node.eventName);
        SequenceEventDone();
    }

    protected virtual void SequenceEventDone()
    {
        _eventHandled?.Invoke(_eventNode);
    }

    /// <summary>
    /// Handles the info bubble events: "nfo-KEY" shows the message of KEY, "nfo-hide" hides the
    /// bubble. Returns whether the event was one of them.
    /// </summary>
    protected bool ShowNFOBubble(string eventName)
    {
        if (string.IsNullOrEmpty(eventName) || !eventName.StartsWith("nfo-")) return false;

        string key = eventName.Substring(4);
        if (key == "hide")
        {
            BubbleView?.ShowBubble(false);
            return true;
        }

        BubbleView?.ShowMessage(BubbleMessageWithKey(key));
        BubbleView?.ShowBubble(true);
        return true;
    }

    protected virtual string BubbleMessageWithKey(string key)
    {
        return key;
    }
}
}
