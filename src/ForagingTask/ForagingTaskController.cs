/*
 * Runs the foraging task sequence as a GeneralTaskController. BuildTasks creates the task list,
 * PrepareBegin wraps it in a ForagingTaskRunner, and DoBegin starts the runner. The runner's
 * completion callback then reports ControllerDone. BuildTasks must have filled tasksBuilder before
 * PrepareBegin reads its Tasks.
 */
using UnityEngine;
using TaskPattern;
using NewMuri;
using RALNOFEN.Utility;
using RALNOFEN.Audio;
using Stimuli;

namespace ForagingTask
{
    public class ForagingTaskController : GeneralTaskController
    {
        protected ForagingTaskControllerConfig _config => Config as ForagingTaskControllerConfig;
        public ForagingTaskTasks tasksBuilder;
        private ForagingTaskRunner tasksRunner;

        protected override void PrepareBegin()
        {
            CreateTasksRunner();
        }
        protected override bool DoBegin()
        {
            tasksRunner.Run(RunnerDone);
            // Finishing is reported later through RunnerDone, once the runner has run out of
            // tasks.
            return false;
        }

        private void RunnerDone()
        {
            ControllerDone();
        }
        private void CreateTasksRunner()
        {
            tasksRunner = new ForagingTaskRunner
            {
                Tasks = tasksBuilder.Tasks,
            };
        }
        protected override void BuildTasks()
        {
            // An already assigned tasksBuilder is kept; a builder is created from the controller
            // config only when none is set.
            if (tasksBuilder == null)
            {
                tasksBuilder = new ForagingTaskTasks
                {
                    TaskConfig = _config.taskConfig,
                    ViewElements = _config.viewElements,
                };
            }

            tasksBuilder.BuildTasks();
        }
    }
}
