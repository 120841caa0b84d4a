namespace VoiceTask
{
    /// <summary>
    /// The voice runner's response view: the word chosen on the obstacle comes back as the word's
    /// index through the base adapter's callback, and the game reports when the sentence started
    /// playing and when the runner answered on the custom events, as in the direction runner.
    /// </summary>
    public class GamifiedVoiceTaskResponseViewAdapter : DirectionTask.GamifiedDirectionTaskResponseViewAdapter
    {
    }
}
