using System.Collections.Generic;
using CYVETIA.Core;

namespace CYVETIA.MART
{
    /// <summary>The trials of a MART task and the setup they share.</summary>
    public class MARTTrialDefinitionSet
    {
        public CYVETIATrialDefinitionSetupBlock setup;
        public List<MARTTrialDefinition> trials = new List<MARTTrialDefinition>();
    }

    /// <summary>One trial: the responses expected on its buttons.</summary>
    public class MARTTrialDefinition
    {
        public string id;
        public List<MARTTrialResponseDefinition> responses = new List<MARTTrialResponseDefinition>();
    }

    /// <summary>
    /// The responses expected on one button: taps (a span is one moment) or holds (a span from
    /// its start to its end), one after another.
    /// </summary>
    public class MARTTrialResponseDefinition
    {
        public string button;
        public bool isTapResponse;
        public List<MARTTrialResponseSpanDefinition> spans = new List<MARTTrialResponseSpanDefinition>();
    }

    /// <summary>
    /// One expected response, in seconds of the trial's audio clip: when it should start and end,
    /// and when a reminder shows and the window closes for each.
    /// </summary>
    public class MARTTrialResponseSpanDefinition
    {
        public double startTime;
        public double startInputReminderTime;
        public double startInputDeadline;
        public double endTime;
        public double endInputReminderTime;
        public double endInputDeadline;
    }

    /// <summary>A trial of the dataset, by its definition.</summary>
    public class MARTTaskDatasetItem
    {
        public MARTTrialDefinition definition;
    }
}
