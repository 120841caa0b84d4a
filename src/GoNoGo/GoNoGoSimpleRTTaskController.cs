/*
 * Starts a simple RT run by creating its task runner from the built tasks. When remedial rounds
 * are enabled, it also tells the runner how many remedial attempts it may make.
 */
namespace GoNoGo
{
    using _TasksCore.Common.Configs;
    using TaskPattern;

    public class GoNoGoSimpleRTTaskController : GoNoGoTaskController
    {
        protected override void PrepareBegin()
        {
            CreateTasksRunner();
        }

        private void CreateTasksRunner()
        {
            tasksRunner = new GoNoGoSimpleRTTaskRunner
            {
                Tasks = tasksBuilder.Tasks
            };

            // MaxRemedialAttempts also sets how many remedial datasets the data source creates,
            // one per attempt.
            if (_config.taskConfig.EnableRemedial)
            {
                (tasksRunner as GoNoGoSimpleRTTaskRunner)
                    .InitializeRemedial(_config.taskConfig.EnableRemedial, (_config.taskConfig.TaskParameters as SimpleRTTaskParameters).MaxRemedialAttempts);
            }
        }
    }
}
