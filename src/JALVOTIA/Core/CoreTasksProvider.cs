/*
 * Base tasks provider holding the task config and view elements; subclasses fill _tasks in
 * BuildTasks, and Tasks stays null until they do.
 */
using System.Collections.Generic;
using UnityEngine;
using TaskPattern;

namespace JALVOTIA.Core {
	public class CoreTasksProvider : ITasksProvider {
		protected List<ITask> _tasks;
		public List<ITask> Tasks { get { return _tasks; } }

		public ICoreTaskControllerViewElements ViewElements {get; set;}
		public ICoreTaskConfig TaskConfig {get; set;}
		
		public virtual void BuildTasks() {

		}
	}
}
