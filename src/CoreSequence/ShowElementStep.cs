using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// A simple step that reveals a view element: it sends a reveal element event.
    /// </summary>
    public class ShowElementStep : BaseSequenceStep
    {
        private readonly string elementKey;
        private readonly object content;

        public ShowElementStep(string elementKey, object content = null)
        {
            this.elementKey = elementKey;
            this.content = content;
        }

        /// <summary>
        /// Content may be null and is passed through untouched; the step finishes as soon as the
        /// call returns.
        /// </summary>
        public override async UniTask RunAsync(CancellationToken ct)
        {
            tools.EventDispatcher.ShowElement(elementKey, content);
            await UniTask.CompletedTask;
        }
    }
}
