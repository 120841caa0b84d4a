using JALVOTIA.Core;
using NewMuriHub;

namespace NewDmccStroop
{
    /// <summary>
    /// Routes the Stroop task through its tasks provider and the remedial task runner.
    /// </summary>
    public class DmccStroopTaskController : MuriRoutedController
    {
        protected override ITasksProvider CreateTasksProvider()
        {
            return new DmccStroopTasksProvider();
        }

        protected override ITaskRunner CreateTaskRunner()
        {
            return new RemedialTaskRunner();
        }
    }
}
