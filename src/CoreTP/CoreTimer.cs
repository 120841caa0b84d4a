/*
 * Wraps a cancellable delay on the Unity frame loop. StartDelay waits the given seconds and Cancel
 * ends the wait early; the cancellation is swallowed, so the awaiting caller simply resumes.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace CoreTP
{
    public class CoreTimer
    {
        protected CancellationTokenSource _timeout;
        protected CancellationToken _cancellationToken;

        public async UniTask<bool> StartDelay(float delayInSeconds)
        {
            // Each call makes a fresh token source, so Cancel affects only the most recent delay.
            _timeout = new CancellationTokenSource();
            _cancellationToken = _timeout.Token;
            await WaitForAutoAdvance(delayInSeconds, _timeout.Token);
            return false;
        }

        private async UniTask WaitForAutoAdvance(float delayInSeconds, CancellationToken cancellationToken)
        {
            try
            {
                // Counts time on the Update loop using scaled time, since ignoreTimeScale is
                // false.
                await UniTask.Delay(TimeSpan.FromSeconds(delayInSeconds), false, PlayerLoopTiming.Update, cancellationToken);
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
                // Swallow OperationCanceled
            }
            catch (Exception)
            {
                // Swallow any other exception
            }
        }

        public void Cancel()
        {
            // Does nothing before the first StartDelay, because the source is still null then.
            _timeout?.Cancel(true);
        }
    }
}
