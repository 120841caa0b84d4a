/*
 * Delays a sequence by a fixed number of milliseconds of real time, checked on the Update loop and
 * stopped early by the cancellation token.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace CoreSequence
{
    /// <summary>
    /// A simple wait step: waits for a pre-determined amount of time.
    /// </summary>
    public class BasicWaitStep : BaseSequenceStep
    {
        private readonly int durationMS;
        public int DurationMS => durationMS;

        public BasicWaitStep(int durationMS)
        {
            this.durationMS = durationMS;
        }

        public static BasicWaitStep FromSeconds(float seconds)
        {
            // Seconds round to the nearest millisecond, e.g. 1.5f gives 1500 and 0.0004f gives 0.
            return new BasicWaitStep(Mathf.RoundToInt(seconds * 1000f));
        }

        public override async UniTask RunAsync(CancellationToken ct)
        {
            // Zero or negative durations return at once without waiting a frame.
            if (durationMS <= 0)
            {
                return;
            }
            await UniTask.Delay(durationMS, DelayType.Realtime, PlayerLoopTiming.Update, cancellationToken:ct);
        }
    }
}
