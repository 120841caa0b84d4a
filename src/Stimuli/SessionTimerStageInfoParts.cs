/*
 * The two option types for a session timer stage. Starting takes a duration of 300 by default,
 * allowed from 0 upward, plus a key bound to that same input; ending carries no settings.
 */
using RALNOFEN.Parameters;

namespace Stimuli
{
    [PropertyGroupTitle("Start Session")]
    [PropertyChoiceTitle("Start Session")]
    [DoubleFieldDisplay("Duration", "Duration (Input)", 300d, 0d, double.MaxValue)]
    public class StartSessionTimerProperties : CommonPropertyGroup, ISessionTimerPropertyGroup 
    {
        [DisplayInputField("Duration")]
        public double Duration { get; set; } = 0;

        [DisplayInputFieldKey("Duration")]
        public string DurationKey { get; set; }
    }

    [PropertyGroupTitle("End Session")]
    [PropertyChoiceTitle("End Session")]
    public class EndSessionTimerProperties : CommonPropertyGroup, ISessionTimerPropertyGroup { }
}
