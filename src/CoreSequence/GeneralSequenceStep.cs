/*
 * Wraps a delegate as a step: either an async function that is given the run's cancellation token,
 * or a plain action that runs synchronously.
 */
using System;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// An step that runs a function or an async function that you define.
    /// </summary>
    public class GeneralSequenceStep : BaseSequenceStep
    {
        private readonly Func<CancellationToken, UniTask> asyncFunc;
        private readonly Action action;

        public GeneralSequenceStep(Func<CancellationToken, UniTask> asyncFunc)
        {
            this.asyncFunc = asyncFunc;
        }
        public GeneralSequenceStep(Action action)
        {
            this.action = action;
        }

        public override async UniTask RunAsync(CancellationToken ct)
        {
            // Each constructor sets just one delegate, so the async branch runs when that one was
            // given; a null action lets the step finish at once.
            if (asyncFunc != null)
            {
                await asyncFunc(ct);
            } else
            {
                action?.Invoke();
            }
        }
    }
}
