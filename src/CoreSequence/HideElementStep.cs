using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// A simple step that hides a view element: it sends a hide element event.
    /// </summary>
    public class HideElementStep : BaseSequenceStep
    {
        private readonly string elementKey;

        public HideElementStep(string elementKey)
        {
            this.elementKey = elementKey;
        }

        /// <summary>
        /// Finishes as soon as the dispatcher call returns; the key is passed through unchanged.
        /// </summary>
        public override async UniTask RunAsync(CancellationToken ct)
        {
            tools.EventDispatcher.HideElement(elementKey);
            await UniTask.CompletedTask;
        }
    }
}
