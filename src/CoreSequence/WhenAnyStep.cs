/*
 * Runs several steps concurrently through the sequence's error-wrapping runner and ends as soon as
 * the first one returns. By default the others are then cancelled through a linked token source;
 * otherwise they keep running on the outer token. It is marked faulted if any child has faulted by
 * that moment.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// Wait until any of the steps have finished. Optionally cancel the rest of the steps once one is finished.
    /// </summary>
    public class WhenAnyStep : BaseSequenceStep
    {
        private readonly ISequenceStep[] steps;
        
        private readonly bool cancelStepsOnFinish;

        public WhenAnyStep(bool cancelStepsOnFinish, params ISequenceStep[] steps)
        {
            this.cancelStepsOnFinish = cancelStepsOnFinish;
            this.steps = steps;
        }
        public WhenAnyStep(params ISequenceStep[] steps) : this(true, steps) { }

        public override async UniTask RunAsync(CancellationToken ct)
        {
            CancellationTokenSource ctSource = null;
            // A linked source lets the other children be cancelled without cancelling the outer
            // sequence token.
            if (cancelStepsOnFinish)
            {
                ctSource = CancellationTokenSource.CreateLinkedTokenSource(new[] { ct });
                ct = ctSource.Token;
            }
            
            await UniTask.WhenAny(steps.Select(s => tools.RunSubStepWrapErrors(s, ct)));
            
            // Checks every child at the moment the first one returns, so a child that faults later
            // does not affect this step.
            if (steps.Any(x => x.IsStepFaulted))
            {
                SetAsFaulted();
            }

            // Cancels the remaining children; without cancelStepsOnFinish there is no source and
            // they continue.
            ctSource?.Cancel();
            ctSource?.Dispose();
        }

        public override void Reset()
        {
            base.Reset();
            foreach (var step in steps)
            {
                step.Reset();
            }
        }
    }
}
