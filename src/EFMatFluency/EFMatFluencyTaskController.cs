/*
 * Runs the fluency task sequence. BuildTasks creates an EFMatFluencyTasks from the config's task
 * settings and view elements and builds it. When all tasks finish, the controller reports through
 * TaskDone(null), which hands completion to the router when the router handles it and otherwise
 * ends the controller.
 */
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTaskController : EFMat.EFMatGeneralTaskController
    {
        /// <summary>
        /// Cast with `as`, so it is null when the config is of another type; CreateTasks reads it
        /// directly.
        /// </summary>
        protected EFMatFluencyTaskControllerConfig _config => Config as EFMatFluencyTaskControllerConfig;

        protected EFMatFluencyTasks _tasks => Tasks as EFMatFluencyTasks;
        
        protected override bool IsTaskRunner()
        {
            return true;
        }
        
        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatFluencyTaskController] AllTasksDone\n");
            TaskDone(null);
        }

        protected override void TaskDone(TaskPattern.ITask task)
        {
            Debug.Log($"[EFMatFluencyTaskController] TaskDone - task: {task}\n");
            if (RouterHandlesTaskDone())
            {
                // The return keeps ControllerDone from also running after the router has taken
                // over completion.
                RoutedTaskDone(false);
                return;
            }
            ControllerDone();
        }
        
        protected override void BuildTasks()
        {
            // Tasks is assigned before BuildTasks so the new object is the one stored and built.
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }
        
        protected virtual EFMatFluencyTasks CreateTasks()
        {
            return new EFMatFluencyTasks()
            {
                TaskConfig = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }
}
