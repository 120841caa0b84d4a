using JALVOTIA.Core;

namespace NewMuriHub {
    /// <summary>
    /// Runs the hub: its tasks provider builds one task whose trials are the hub's parts, and the
    /// remedial task runner runs it.
    /// </summary>
    public class MuriHubTaskController : MuriRoutedController {
        protected override ITasksProvider CreateTasksProvider() {
            return new MuriHubTasksProvider();
        }

        protected override ITaskRunner CreateTaskRunner() {
            return new RemedialTaskRunner();
        }
    }
}
