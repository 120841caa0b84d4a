/*
 * Runs the Ufov tasks as one controller. BuildTasks wraps the config's task settings and view
 * elements in a UfovTasks collection and builds it, and completion of any task, or of all tasks,
 * ends the controller. Typed properties cast the inherited Config and Tasks and give null for
 * other types.
 */
using EFMat;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace Ufov
{
    public class UfovTaskController : EFMat.EFMatGeneralTaskController
    {
        protected UfovTaskControllerConfig _config {
            get {
                return Config as UfovTaskControllerConfig;
            }
        }

        protected UfovTasks _tasks {
            get {
                return Tasks as UfovTasks;
            }
        }

        protected override bool IsTaskRunner()
        {
	        return true;
        }

        protected override void AllTasksDone()
        {
            TaskDone(null);
        }

        /// <summary>
        /// Ends the controller whichever task is passed, including the null sent by AllTasksDone.
        /// </summary>
        protected override void TaskDone(ITask task) {
            ControllerDone();
        }

        protected override void BuildTasks()
        {
	        Tasks = CreateTasks();
	        Tasks.BuildTasks();
        }

        private UfovTasks CreateTasks()
        {
	        return new UfovTasks()
	        {
		        TaskConfig = _config.taskConfig,
		        ViewElements = _config.viewElements
	        };
        }
    }

    public class UfovTaskControllerConfig : ITaskControllerConfig {
        public UfovTaskControllerViewElements viewElements;
        public UfovTaskConfig taskConfig;
    }

    public class UfovTaskControllerView : TaskPattern.GeneralTaskView {
        private UfovTaskControllerViewElements _elements => Elements as UfovTaskControllerViewElements;
    }

    /// <summary>
    /// Scene component holding the references the builders read, including the stimulus sets
    /// searched by key.
    /// </summary>
    public class UfovTaskControllerViewElements : MonoBehaviour, ITaskViewElements {
        public Transform container;
        public UfovTaskViewElements taskViewElements;
        public System.Collections.Generic.List<UfovStimulusSet> stimulusSets;
        public UfovPracticeFeedbackViewElements practiceFeedbackElements;
    }
}
