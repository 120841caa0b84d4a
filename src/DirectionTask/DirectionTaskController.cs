/*
 * Drives the direction task sequence. BuildTasks creates or reuses a task list builder from the
 * controller config, PrepareBegin wraps its built tasks in a runner, and DoBegin starts that
 * runner. BuildTasks must run before PrepareBegin, since the runner takes tasksBuilder.Tasks when
 * it is created. When the runner finishes, RunnerDone reports completion through ControllerDone.
 */
using RALNOFEN.Analytics;
using RALNOFEN.Audio;
using RALNOFEN.MainGame.Data;
using TaskPattern;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskController : GeneralTaskController
    {
        public DirectionTaskTasks tasksBuilder;
        private DirectionTaskDataset.DirectionTaskRunner tasksRunner;
        
        protected DirectionTaskControllerConfig _config => Config as DirectionTaskControllerConfig;

        protected override void PrepareBegin()
        {
            CreateTasksRunner();
        }

        protected override bool DoBegin()
        {
            // Completion is reported through the RunnerDone callback, not through this return
            // value.
            tasksRunner.Run(RunnerDone);
            return false;
        }

        private void RunnerDone()
        {
            ControllerDone();
        }

        private void CreateTasksRunner()
        {
            tasksRunner = new DirectionTaskDataset.DirectionTaskRunner
            {
                Tasks = tasksBuilder.Tasks
            };
        }

        protected override void BuildTasks()
        {
            if (tasksBuilder == null)
            {
                tasksBuilder = new DirectionTaskTasks
                {
                    TaskConfig = _config.taskConfig,
                    ViewElements = _config.viewElements
                };
            }

            tasksBuilder.BuildTasks();
        }

    }
    
}
