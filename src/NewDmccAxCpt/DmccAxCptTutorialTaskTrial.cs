/*
 * Always reports done, even when the trial config uses elements.
 */
namespace NewDmccAxCpt {
  public class DmccAxCptTutorialTaskTrial : DmccAxCptTaskTrial {

    protected override bool IsTrialDone() {
      return true;
    }
  }
}
