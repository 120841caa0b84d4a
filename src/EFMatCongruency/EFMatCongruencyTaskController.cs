/*
 * Runs congruency tasks as a controller. BuildTasks creates an EFMatCongruencyTasks from the
 * controller config's task config and view elements and asks it to build, and TaskDone either
 * hands completion to a router or ends the controller.
 */
using EFMat;
using EFMatCongruency;
using UnityEngine;

using TaskPattern;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskController : EFMatGeneralTaskController
    {
        protected EFMatCongruencyTaskControllerConfig _config { get => Config as EFMatCongruencyTaskControllerConfig; }
        protected EFMatCongruencyTasks _tasks { get => Tasks as EFMatCongruencyTasks; }

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void TaskDone(ITask task)
        {
            Debug.Log($"[EFMatCongruencyTaskController] TaskDone - task: {task}\n");
            // When a router takes over task completion, the controller does not finish itself;
            // RoutedTaskDone gets false and the method returns early.
            if (RouterHandlesTaskDone())
            {
                RoutedTaskDone(false);
                return;
            }
            ControllerDone();
        }

        protected override void BuildTasks()
        {
            Debug.Log($"[EFMatCongruencyTaskController] BuildTasks\n");

            // CreateTasks reads _config, so Config must be an EFMatCongruencyTaskControllerConfig
            // or the cast gives null and this throws.
            Tasks = CreateTasks();
            Tasks.BuildTasks();
        }

        protected virtual EFMatCongruencyTasks CreateTasks()
        {
            Debug.Log($"[EFMatCongruencyTaskController] CreateTasks\n");
            return new EFMatCongruencyTasks
            {
                TaskConfg = _config.taskConfg,
                ViewElements = _config.viewElements
            };
        }
    }
}
