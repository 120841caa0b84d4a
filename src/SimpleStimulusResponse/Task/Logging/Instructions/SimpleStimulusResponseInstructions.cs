using LightJson;
using RALNOFEN.Extensions;

namespace SimpleStimulusResponse.Task.Logging.Instructions
{
    /// <summary>
    /// A rule from the logging presets that adds a derived entry to the events logged for a
    /// section (begin, trial or end) once they are all in.
    /// </summary>
    public interface ISimpleStimulusResponseInstruction
    {
        void Apply(JsonObject events);
    }

    /// <summary>
    /// { "name": "isCorrectLabel", "first": "selectedLabel", "second": "correctLabel(s)" } logs
    /// under name whether the two events hold the same value. A missing event counts as unequal.
    /// </summary>
    public class SimpleStimulusResponseEquivalentInstruction : ISimpleStimulusResponseInstruction
    {
        public string Name { get; }
        public string First { get; }
        public string Second { get; }

        public SimpleStimulusResponseEquivalentInstruction(JsonObject instruction)
        {
            Name = (string) instruction.Get("name", "equivalent");
            First = (string) instruction.Get("first", "");
            Second = (string) instruction.Get("second", "");
        }

        public void Apply(JsonObject events)
        {
            bool equal = events.ContainsKey(First) && events.ContainsKey(Second) &&
                         events[First].ToString() == events[Second].ToString();
            events[Name] = equal;
        }
    }

    /// <summary>
    /// { "name": "reactionTime", "from": "onset", "to": "validation" } logs under name the
    /// milliseconds between two time events, or -1 when either is missing.
    /// </summary>
    public class SimpleStimulusResponseReactionTimeInstruction : ISimpleStimulusResponseInstruction
    {
        public string Name { get; }
        public string From { get; }
        public string To { get; }

        public SimpleStimulusResponseReactionTimeInstruction(JsonObject instruction)
        {
            Name = (string) instruction.Get("name", "reactionTime");
            From = (string) instruction.Get("from", "onset");
            To = (string) instruction.Get("to", "validation");
        }

        public void Apply(JsonObject events)
        {
            if (!events.ContainsKey(From) || !events.ContainsKey(To) ||
                !events[From].IsNumber || !events[To].IsNumber)
            {
                events[Name] = -1;
                return;
            }

            events[Name] = events[To].AsNumber - events[From].AsNumber;
        }
    }
}
