using TaskPattern;
using UnityEngine;

namespace EFMat
{
/// <summary>
/// The intro of an EFMat task. With an activity provider it plays the provider's mock trial
/// activity (a demonstration) and ends with it. Otherwise it shows its info view (the intro
/// texts) beside the still mock trial and ends on the info view's button (or its auto-continue),
/// or on a tap on the mock trial when waitForClickToBegin is set; autoPlayDelay seconds later the
/// task goes on.
/// </summary>
public class MockTrialActivityIntro : EFMatTroActivity
{
    protected MockTrialActivityIntroConfig _introConfig => Config as MockTrialActivityIntroConfig;
    protected EFMatInfoView _infoView => View as EFMatInfoView;
    protected EFMatMockTrialView _mockTrialView;
    protected MockTrialActivity _activity;

    bool _ending;

    public override void Begin(System.Action<ITaskActivity> activityDone)
    {
        _ending = false;
        var provider = _introConfig == null ? null : _introConfig.activityProvider;
        if (provider == null)
        {
            base.Begin(activityDone);
            return;
        }

        _activity = provider.SetConfig(new MockTrialActivityConfig
        {
            mockTrialProvider = _introConfig.mockTrialProvider,
            infoViewConfig = _introConfig.infoViewConfig,
            activityViewElements = _introConfig.activityViewElements,
        }).MockTrialActivity();

        if (_activity == null)
        {
            base.Begin(activityDone);
            return;
        }

        _activity.Begin(a => DelayThen(() => activityDone?.Invoke(this)));
    }

    protected override void CreateView()
    {
        if (View == null) View = new MockTrialActivityIntroView();
    }

    protected override void SetViewConfig()
    {
        if (_introConfig != null && _introConfig.infoViewConfig != null) View.SetConfig(_introConfig.infoViewConfig);
        _infoView?.SetDoneAction(InfoDone);
    }

    protected override void PlayActivity()
    {
        _infoView?.SetDoneAction(InfoDone);

        _mockTrialView = _introConfig?.mockTrialProvider?.MockTrialView();
        if (_mockTrialView == null) return;

        _mockTrialView.ViewEventHandler = v => MockTrialTapped();
        _mockTrialView.Present();
    }

    void InfoDone()
    {
        if (_introConfig != null && _introConfig.waitForClickToBegin && _mockTrialView != null) return;
        Finish();
    }

    void MockTrialTapped()
    {
        if (_introConfig != null && _introConfig.waitForClickToBegin) Finish();
    }

    void Finish()
    {
        if (_ending) return;
        _ending = true;

        _mockTrialView?.Dismiss();
        View?.Dismiss();
        DelayThen(End);
    }

    void DelayThen(System.Action next)
    {
        float delay = _introConfig == null ? 0f : _introConfig.autoPlayDelay;
        var view = View as GeneralTaskView ?? new GeneralTaskView();
        if (delay <= 0f)
        {
            next();
            return;
        }
        view.RunAfterDelay(delay, next);
    }
}

/// <summary>
/// The intro of a splash stage: the same info screen and mock trial, no demonstration.
/// </summary>
public class MockTrialSplashActivityIntro : MockTrialActivityIntro
{
}

/// <summary>The info screen of a MockTrialActivityIntro.</summary>
public class MockTrialActivityIntroView : EFmatTaskIntroView
{
}
}
