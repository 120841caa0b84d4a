/*
 * Polls every frame until another step reports that it has finished, optionally giving up after a
 * timeout measured in summed frame time.
 */
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace CoreSequence
{
    /// <summary>
    /// Wait until the given step has finished, or until the optional timeout has passed.
    /// </summary>
    public class WaitUntilFinishedStep : BaseSequenceStep
    {
        private readonly ISequenceStep step;

        private readonly float timeout;
        private bool canTimeout => timeout > 0;

        public WaitUntilFinishedStep(ISequenceStep step, int timeoutMs = -1)
        {
            this.step = step;
            // Milliseconds become seconds, e.g. 2500 gives 2.5; the default -1 gives -0.001, which
            // turns the timeout off.
            this.timeout = timeoutMs / 1000f;
        }
        
        public override async UniTask RunAsync(CancellationToken ct)
        {
            float time = 0f;
            // Running out of time still ends this step normally; nothing records that it timed
            // out.
            while (!step.IsStepFinished && (!canTimeout || time <= timeout))
            {
                await UniTask.Yield(ct);
                time += Time.deltaTime;
                ct.ThrowIfCancellationRequested();
            }
        }
    }
}
