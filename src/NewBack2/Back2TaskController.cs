using JALVOTIA.Core;
using NewMuriHub;

namespace NewBack2
{
    /// <summary>
    /// Routes the Back2 task through its tasks provider and the remedial task runner.
    /// </summary>
    public class Back2TaskController : MuriRoutedController
    {
        protected override ITasksProvider CreateTasksProvider()
        {
            return new Back2TasksProvider();
        }

        protected override ITaskRunner CreateTaskRunner()
        {
            return new RemedialTaskRunner();
        }
    }
}
