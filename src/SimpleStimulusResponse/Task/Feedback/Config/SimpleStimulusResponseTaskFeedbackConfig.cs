namespace SimpleStimulusResponse.Task.Feedback.Config
{
    /// <summary>
    /// What a block shows after each trial: a text and colour for a correct, a wrong or a missed
    /// answer. Off when enabled is false.
    /// </summary>
    public class SimpleStimulusResponseTaskFeedbackConfig
    {
        public bool enabled = true;
        public string correctText = "Correct!";
        public string incorrectText = "Incorrect";
        public string timedOutText = "Too slow";
        public string correctColorHex = "#00C000";
        public string incorrectColorHex = "#E00000";
    }
}
