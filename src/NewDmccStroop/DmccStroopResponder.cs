using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// Waits for the answer (or the trial timeout of the timing config) and reports the response
    /// view's timings.
    /// </summary>
    public class DmccStroopResponder : GeneralTaskResponder
    {
        protected override void DoFinishBegin()
        {
            base.DoFinishBegin();
            (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            DmccStroopResponderOutput output = ConstructBaseOutput<DmccStroopResponderOutput>(sender);
            var responseView = (sender ?? TaskView) as DmccStroopResponseView;
            output.responseStartTime = responseView != null ? responseView.GetResponseStartTime() : _startTime;
            output.responseTime = _noResponseTimeout || responseView == null ? -1 : responseView.GetResponseTime();
            return output;
        }
    }

    /// <summary>
    /// responseTime is -1 after a timeout.
    /// </summary>
    public class DmccStroopResponderOutput : GeneralTaskResponderOutput
    {
        public double responseStartTime;
        public double responseTime;
    }
}
