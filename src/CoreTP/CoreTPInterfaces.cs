using System;
using Cysharp.Threading.Tasks;
using TaskPattern;
using UnityEngine;

namespace CoreTP
{
    /// <summary>
    /// A task's intro and outro pair ("tros"). BeginIntro and BeginOutro finish when the activity
    /// is over.
    /// </summary>
    public interface ICoreTaskTros
    {
        UniTask<bool> BeginIntro();
        UniTask<bool> BeginOutro();
        ICoreTaskTros SetIntro(ICoreTroActivity introActivity);
        ICoreTaskTros SetOutro(ICoreTroActivity outroActivity);
        ICoreTaskTros SetConfig(ICoreTaskTrosConfig config);
    }

    public interface ICoreTaskTrosConfig { }

    /// <summary>A task that can run a tros pair in place of its intro and outro activities.</summary>
    public interface ISupportsCoreTaskTros
    {
        ICoreTaskTros TaskTros { get; set; }
    }

    public interface ICoreTroActivity
    {
        UniTask<bool> Begin();
        UniTask<bool> End();
        ICoreTroActivity SetConfiguration(ICoreTroActivityConfig activityConfig);
        ICoreTroActivity SetView(ICoreTroActivityView activityView);
        ICoreTroActivity SetViewConfig(ICoreTroActivityViewConfig activityViewConfig);
        ICoreTroActivity SetViewElements(ICoreTroActivityViewElements activityViewElements);
    }

    public interface ICoreTroActivityConfig
    {
        bool WaitForUser { get; }
        float AutoContinueDuration { get; }
        bool AutoContinueCancelsWaitForUser { get; }
    }

    public interface ICoreTroActivityView
    {
        void Present();
        void Dismiss();
        UniTask<bool> TransIn(ICoreTroTransitionProperties transitionProperties);
        UniTask<bool> TransOut(ICoreTroTransitionProperties transitionProperties);
        ICoreTroActivityView SetConfig(ICoreTroActivityViewConfig activityViewConfig);
        ICoreTroActivityView SetElements(ICoreTroActivityViewElements activityViewElements);
    }

    public interface ICoreTroActivityViewConfig { }

    public interface ICoreTroActivityViewElements
    {
        Transform Container { get; }
    }

    public interface ICoreTroTransitionProperties { }

    public interface ICoreViewElements { }

    /// <summary>Elements that name the object a default tap is read from.</summary>
    public interface ICoreDefaultTapElementSource
    {
        MonoBehaviour DefaultTapElement { get; }
    }

    /// <summary>A view that reports a default tap (sender, index) to one handler.</summary>
    public interface ICoreDefaultTapHandler
    {
        void SetDefaultTapHandler(Action<object, int> tapHandler);
    }
}
