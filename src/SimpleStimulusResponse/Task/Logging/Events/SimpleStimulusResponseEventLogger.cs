using System.Collections.Generic;
using LightJson;
using SimpleStimulusResponse.Task.Logging.Instructions;

namespace SimpleStimulusResponse.Task.Logging.Events
{
    /// <summary>
    /// A value logged under a key during a trial (or the begin or end of a run).
    /// </summary>
    public interface ISimpleStimulusResponseEvent
    {
        JsonValue Value { get; }
    }

    public class SimpleStimulusResponseValueEvent : ISimpleStimulusResponseEvent
    {
        public JsonValue Value { get; }

        public SimpleStimulusResponseValueEvent(string value)
        {
            Value = value;
        }
    }

    /// <summary>
    /// An epoch time in milliseconds.
    /// </summary>
    public class SimpleStimulusResponseTimeEvent : ISimpleStimulusResponseEvent
    {
        public JsonValue Value { get; }

        public SimpleStimulusResponseTimeEvent(double time)
        {
            Value = time;
        }
    }

    public interface ISimpleStimulusResponseEventLogger
    {
        void LogEvent(string key, ISimpleStimulusResponseEvent logEvent);
        void ReceiveInstructions(List<ISimpleStimulusResponseInstruction> instructions);
    }

    /// <summary>
    /// Collects the events of one section; a key logged again replaces the earlier value. The
    /// instructions received are applied to the events when the logger takes them with
    /// TakeEvents, which also starts a new collection.
    /// </summary>
    public class SimpleStimulusResponseEventLogger : ISimpleStimulusResponseEventLogger
    {
        private JsonObject _events = new JsonObject();
        private List<ISimpleStimulusResponseInstruction> _instructions;

        public JsonObject Events => _events;

        public void LogEvent(string key, ISimpleStimulusResponseEvent logEvent)
        {
            _events[key] = logEvent == null ? JsonValue.Null : logEvent.Value;
        }

        public void ReceiveInstructions(List<ISimpleStimulusResponseInstruction> instructions)
        {
            _instructions = instructions;
        }

        public JsonObject TakeEvents()
        {
            var events = _events;
            if (_instructions != null)
            {
                foreach (var instruction in _instructions)
                {
                    instruction.Apply(events);
                }
            }

            _events = new JsonObject();
            _instructions = null;
            return events;
        }
    }
}
