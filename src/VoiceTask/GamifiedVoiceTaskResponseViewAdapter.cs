using TaskPattern;

namespace VoiceTask
{
    /// <summary>
    /// The voice runner's response view: the word chosen on the obstacle comes back as the word's
    /// index through the base adapter's callback, and the game reports when the sentence started
    /// playing and when the runner answered on the custom events, as in the direction runner. The
    /// game's abort (the BKB tutorial's end or skip) ends the response with no word chosen (-1)
    /// and no response time, and the task, reading the request, ends after that trial.
    /// </summary>
    public class GamifiedVoiceTaskResponseViewAdapter : DirectionTask.GamifiedDirectionTaskResponseViewAdapter, ITaskAbortRequestSource
    {
        public AbortRequest AbortRequest { get; private set; }

        /// <summary>
        /// Once the game aborted, the runner's last move is no answer: the trial has no response time.
        /// </summary>
        public new double ResponseTime => AbortRequest.requestType == AbortRequestType.None ? base.ResponseTime : -1;

        protected override void RequestAbort(AbortRequest abortRequest)
        {
            AbortRequest = abortRequest;
            TappedButton(-1);
        }
    }
}
