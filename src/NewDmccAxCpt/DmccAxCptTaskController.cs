using JALVOTIA.Core;
using NewMuriHub;

namespace NewDmccAxCpt {
  /// <summary>
  /// Routes the AX-CPT through its tasks provider and the remedial task runner.
  /// </summary>
  public class DmccAxCptTaskController : MuriRoutedController {
    protected override ITasksProvider CreateTasksProvider() {
      return new DmccAxCptTasksProvider();
    }

    protected override ITaskRunner CreateTaskRunner() {
      return new RemedialTaskRunner();
    }
  }
}
