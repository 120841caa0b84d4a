using System;
using TaskPattern;

namespace EFMat
{
/// <summary>
/// A task intro/outro ("tro") activity: Begin creates and configures its view, presents it and
/// plays the activity. The view's event ends it: by default the view is dismissed and the
/// activity reports done.
/// </summary>
public class EFMatTroActivity : ITaskActivity
{
    public ITaskView View { get; set; }
    public ITaskActivityConfig Config { get; protected set; }

    protected EFMatTroActivityView _view => View as EFMatTroActivityView;

    Action<ITaskActivity> _activityDone;

    public virtual void Configure(ITaskActivityConfig config)
    {
        Config = config;
    }

    public virtual void Begin(Action<ITaskActivity> activityDone)
    {
        _activityDone = activityDone;

        CreateView();
        if (View == null)
        {
            End();
            return;
        }

        if (View.Elements == null && Config is EFMatTroActivityConfig troConfig)
        {
            View.SetElements(troConfig.activityViewElements);
        }

        SetViewConfig();
        View.ViewEventHandler = OnViewEvent;
        View.Present(v => PlayActivity());
    }

    protected virtual void CreateView()
    {
    }

    protected virtual void SetViewConfig()
    {
    }

    protected virtual void PlayActivity()
    {
        _view?.Play();
    }

    protected virtual void OnViewEvent(ITaskView sender)
    {
        PlayActivityDone();
        End();
    }

    protected virtual void PlayActivityDone()
    {
        View?.Dismiss(null);
    }

    /// <summary>
    /// Reports the activity done once; later calls do nothing.
    /// </summary>
    protected void End()
    {
        var done = _activityDone;
        _activityDone = null;
        done?.Invoke(this);
    }
}

public class EFMatTroActivityConfig : ITaskActivityConfig
{
    /// <summary>The elements of a view the activity creates itself.</summary>
    public ITaskViewElements activityViewElements;
}

/// <summary>
/// The view of a tro activity: shows its container while presented; Play starts its content.
/// </summary>
public class EFMatTroActivityView : GeneralTaskView
{
    EFMatTroActivityViewElements _troElements => Elements as EFMatTroActivityViewElements;

    protected override bool DoPresent()
    {
        if (_troElements != null && _troElements.container != null) _troElements.container.gameObject.SetActive(true);
        return false;
    }

    protected override bool DoDismiss()
    {
        if (_troElements != null && _troElements.container != null) _troElements.container.gameObject.SetActive(false);
        return false;
    }

    public virtual void Play()
    {
    }
}
}
