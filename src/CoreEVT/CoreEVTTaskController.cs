/*
 * Routed controller that supplies the EVT tasks provider and a remedial task runner.
 */
using JALVOTIA.Core;
using NewMuriHub;

namespace CoreEVT
{
    public class CoreEVTTaskController : MuriRoutedController
    {
        protected override ITasksProvider CreateTasksProvider() => new CoreEVTTasksProvider();

        protected override ITaskRunner CreateTaskRunner() => new RemedialTaskRunner();
    }
}
