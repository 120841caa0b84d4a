/*
 * Runs an intro step that shows its view, plays the entry transition, then waits until both a tap
 * and the auto-continue timer have been accounted for. Begin drives the sequence, and
 * WaitUntilContinue starts a CoreTimer in the background and polls ShouldContinue. The view's
 * default tap handler routes clicks into HandleTap. The two flags are shared between the tap path
 * and the timer path, and either path can set both. View and Config must be set through the fluent
 * setters before Begin.
 */
using System;
using Cysharp.Threading.Tasks;
using JALVOTIA.Core;
using UnityEngine;

namespace CoreTP
{
    public class CoreTaskIntro: ICoreTroActivity
    {
        protected bool _hasTapped;
        protected bool _autoAdvanceHasExpired;

        private CoreTimer _coreTimer;


        public ICoreTroActivityView View { get; protected set; }
        public ICoreTroActivityConfig Config { get; protected set; }

        public async UniTask<bool> Begin()
        {
            View?.Present();
            await TransIn();
            TransInDone();
            await WaitUntilContinue();
            return false;
        }

        protected virtual void TransInDone()
        {

        }

        protected async virtual UniTask WaitUntilContinue()
        {
            _hasTapped = WaitForTap();
            // With a zero or negative duration no timer starts, so the timer condition counts as
            // met at once and only a tap can end the wait.
            _autoAdvanceHasExpired = Config.AutoContinueDuration <= 0.0f;
            WaitForAutoAdvance().Forget();
            await UniTask.WaitUntil(() => ShouldContinue());
        }

        protected async UniTask WaitForAutoAdvance()
        {
            if(Config.AutoContinueDuration <= 0.0f) return;
            _coreTimer = new CoreTimer();
            await _coreTimer.StartDelay(Config.AutoContinueDuration);
            // Also reached when a tap cancels the timer, because CoreTimer ends its delay quietly
            // on cancel. For example, a tap at one second of three sets both flags, and the intro
            // continues then.
            _autoAdvanceHasExpired = true;
            _hasTapped = Config.AutoContinueCancelsWaitForUser || _hasTapped;
        }

        /// <summary>
        /// The cast requires the view to implement ICoreDefaultTapHandler; returning false starts
        /// the tap flag cleared.
        /// </summary>
        protected virtual bool WaitForTap()
        {
            ((ICoreDefaultTapHandler)View).SetDefaultTapHandler(HandleTap);
            return false;
        }

        protected virtual void HandleTap(object sender, int index)
        {
            _coreTimer?.Cancel();
            _hasTapped = true;
        }

        protected virtual bool ShouldContinue()
        {
            return _hasTapped && _autoAdvanceHasExpired;
        }

        public async UniTask<bool> End()
        {
            View?.Dismiss();
            return false;
        }

        protected virtual async UniTask<bool> TransIn()
        {
            await View.TransIn(default);
            return false;
        }

        public ICoreTroActivity SetConfiguration(ICoreTroActivityConfig activityConfig)
        {
            Config = activityConfig;
            return this;
        }

        public ICoreTroActivity SetView(ICoreTroActivityView activityView)
        {
            View = activityView;
            return this;
        }

        public ICoreTroActivity SetViewConfig(ICoreTroActivityViewConfig activityViewConfig)
        {
            View?.SetConfig(activityViewConfig);
            return this;
        }

        public ICoreTroActivity SetViewElements(ICoreTroActivityViewElements activityViewElements)
        {
            View?.SetElements(activityViewElements);
            return this;
        }
    }
}
