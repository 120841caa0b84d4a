using TaskPattern;

namespace EFMatCorsiDistractor
{
    /// <summary>
    /// Waits for the left or right answer of a distractor trial until its time limit (the timing
    /// config's responseTime); a timeout cancels a drag in progress.
    /// </summary>
    public class EFMatCorsiDistractorResponder : GeneralTaskResponder
    {
        private EFMatCorsiDistractorTimingConfig _timing { get => (Config as EFMatCorsiDistractorResponderConfig)?.timingConfig; }

        protected override bool CanTimeout()
        {
            return _timing != null && _timing.responseTime > 0;
        }

        protected override float TimeoutDurationInSeconds()
        {
            return _timing.responseTime;
        }

        protected override void OnTimeout()
        {
            (TaskView as EFMatCorsiDistractorResponseView)?.HandleTimeout();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var output = ConstructBaseOutput<EFMatCorsiDistractorResponderOutput>(sender);
            output.responseStart = _startTime;
            output.responseTime = output.responseTimeEpoch;
            output.firstClickTime = output.timedOut ? -1 : (TaskView as EFMatCorsiDistractorResponseView).GetClickTime();
            return output;
        }
    }
}
