using TaskPattern;

namespace NewDmccAxCpt {
  /// <summary>
  /// The trial's sequence times out each of the two responses, so the responder never does.
  /// </summary>
  public class DmccAxCptResponder : GeneralTaskResponder {
    protected override bool CanTimeout() {
      return false;
    }

    protected override void DoFinishBegin() {
      base.DoFinishBegin();
      (TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
    }
  }
}
