/*
 * Controller that runs its own tutorial tasks. It builds a CoreTutorialTasks from its config's
 * task config and view elements. It finishes the controller as soon as a task reports done or all
 * tasks are done. AllTasksDone routes through TaskDone(null), so both paths end in ControllerDone.
 */
using EFMat;
using MURI.Images;
using TaskPattern;

namespace CoreTutorial
{
    public class CoreTutorialTaskController : EFMatGeneralTaskController
    {
        protected CoreTutorialTaskControllerConfig _config { get { return Config as CoreTutorialTaskControllerConfig; } }
        protected CoreTutorialTasks _tasks { get { return Tasks as CoreTutorialTasks; } }

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void AllTasksDone()
        {
            TaskDone(null);
        }

        /// <summary>
        /// Any task finishing ends the controller, not only the last one; with the single
        /// assessment task built, these coincide.
        /// </summary>
        protected override void TaskDone(ITask task)
        {
            ControllerDone();
        }

        protected override void BuildTasks()
        {
            // _config must be a CoreTutorialTaskControllerConfig; otherwise CreateTasks reads a
            // null config and throws.
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }

        private CoreTutorialTasks CreateTasks()
        {
            return new CoreTutorialTasks()
            {
                TaskConfig = _config.taskConfig,
                ViewElements = _config.viewElements
            };
        }
    }
}
