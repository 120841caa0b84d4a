/*
 * Events that carry a string id, with a generic subclass that also carries a typed payload; both
 * values are set once in the constructor.
 */
namespace CoreSequence
{
    public class BasicSequenceEvent : ISequenceEvent
    {
        public string Id { get; private set; }

        public BasicSequenceEvent(string id)
        {
            Id = id;
        }
    }

    public class BasicSequenceEvent<T> : BasicSequenceEvent
    {
        public T Content { get; private set; }

        public BasicSequenceEvent(string id, T content) : base(id)
        {
            Content = content;
        }
    }
}
