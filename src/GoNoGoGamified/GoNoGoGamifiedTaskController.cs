/*
 * Replaces the GoNoGo controller's task set with a GoNoGoGamifiedTaskTasks filled from _config,
 * then builds its tasks.
 */
using GoNoGo;

namespace GoNoGoGamified
{
    public class GoNoGoGamifiedTaskController : GoNoGoTaskController
    {
        protected override void BuildTasks()
        {
            tasksBuilder = new GoNoGoGamifiedTaskTasks
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements
            };

            tasksBuilder.BuildTasks();
        }
    }
}
