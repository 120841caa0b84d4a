/*
 * Runs the flanker task sequence. CreateTasks wraps the controller config's task config and view
 * elements in an EFMatFlankerTasks collection. When all tasks finish, it logs and reports
 * completion through TaskDone with a null argument.
 */
using DataModel;
using TaskPattern;
using UnityEngine;
using EFMat;
using EFMatCongruency;

namespace EFMatFlanker
{
    public class EFMatFlankerTaskController : EFMatCongruencyTaskController
    {
        protected EFMatFlankerTasks _tasks { get { return Tasks as EFMatFlankerTasks; } }

        protected override bool IsTaskRunner() { return true; }
        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatFlankerTaskController] AllTasksDone\n");
            TaskDone(null);
        }

        protected override EFMatCongruencyTasks CreateTasks()
        {
            Debug.Log("[EFMatFlankerTaskController] CreateTasks\n");
            
            return new EFMatFlankerTasks
            {
                TaskConfg = _config.taskConfg,
                ViewElements = _config.viewElements,
            };
        }
    }
}
