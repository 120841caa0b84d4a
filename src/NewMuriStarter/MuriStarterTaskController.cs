/*
 * Routes the starter tasks by supplying the provider that builds them and a RemedialTaskRunner to
 * run them.
 */
using JALVOTIA.Core;
using NewMuriHub;

namespace NewMuriStarter {
public class MuriStarterTaskController : MuriRoutedController {
    protected override ITasksProvider CreateTasksProvider() {
        return new MuriStarterTasksProvider();
    }

    protected override ITaskRunner CreateTaskRunner() {
        return new RemedialTaskRunner();
    }
}
}
