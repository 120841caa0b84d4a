using TaskPattern;

namespace NewDmccSternberg
{
  /// <summary>
  /// Its timingConfig (the base field) holds the Sternberg timing, whose trialTimeoutTime bounds
  /// the answer.
  /// </summary>
  public class DmccSternbergResponderConfig : GeneralTaskResponderConfig
  {
  }

  /// <summary>
  /// responseTime is -1 after a timeout.
  /// </summary>
  public class DmccSternbergResponderOutput : GeneralTaskResponderOutput
  {
    public double responseStartTime;
    public double responseTime;
  }

  /// <summary>
  /// Waits for the answer (or the trial timeout) and reports the response view's timings.
  /// </summary>
  public class DmccSternbergResponder : GeneralTaskResponder
  {
    protected override void DoFinishBegin()
    {
      base.DoFinishBegin();
      (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
    }

    protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
    {
      DmccSternbergResponderOutput output = ConstructBaseOutput<DmccSternbergResponderOutput>(sender);
      var responseView = (sender ?? TaskView) as DmccSternbergResponseView;
      output.responseStartTime = responseView != null ? responseView.GetResponseStartTime() : _startTime;
      output.responseTime = _noResponseTimeout || responseView == null ? -1 : responseView.GetResponseTime();
      return output;
    }
  }
}
