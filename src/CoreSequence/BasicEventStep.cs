using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// A simple event step: when triggered, it dispatches a basic sequence event.
    /// </summary>
    public class BasicEventStep : BaseSequenceStep
    {
        protected readonly string eventId;

        public BasicEventStep(string eventId)
        {
            this.eventId = eventId;
        }

        /// <summary>
        /// Dispatches synchronously, so the step finishes as soon as the handlers return.
        /// </summary>
        public override async UniTask RunAsync(CancellationToken ct)
        {
            tools.EventDispatcher.HandleSequenceEvent( new BasicSequenceEvent(eventId) );
            await UniTask.CompletedTask;
        }
    }

    /// <summary>
    /// A simple event step: when triggered, it dispatches a basic sequence event with the specified content.
    /// </summary>
    public class BasicEventStep<T> : BasicEventStep
    {
        protected readonly T content;

        public BasicEventStep(string eventId, T content)
            : base(eventId)
        {
            this.content = content;
        }

        /// <summary>
        /// Replaces the base run rather than extending it, so only the typed event is sent, not a
        /// plain one as well.
        /// </summary>
        public override async UniTask RunAsync(CancellationToken ct)
        {
            tools.EventDispatcher.HandleSequenceEvent( new BasicSequenceEvent<T>(eventId, content) );
            await UniTask.CompletedTask;
        }
    }
}
