/*
 * Runs several steps concurrently through the sequence's error-wrapping runner and ends once every
 * one has returned, marking itself faulted if any child faulted.
 */
using System.Linq;
using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// Wait until all steps have finished.
    /// </summary>
    public class WhenAllStep : BaseSequenceStep
    {
        private ISequenceStep[] steps;

        public WhenAllStep(params ISequenceStep[] steps)
        {
            this.steps = steps;
        }

        public override async UniTask RunAsync(CancellationToken ct)
        {
            await UniTask.WhenAll(steps.Select(s => tools.RunSubStepWrapErrors(s, ct)));

            if (steps.Any(x => x.IsStepFaulted))
            {
                SetAsFaulted();
            }
        }

        /// <summary>
        /// Children are reset together with the parent so a rerun does not see their earlier
        /// finished or faulted flags.
        /// </summary>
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
