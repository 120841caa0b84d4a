/*
 * Holds the task config, view elements, data source and resulting task list for congruency tasks.
 * Its build, data-source and clone hooks are empty or minimal and left for subclasses to fill.
 */
using System.Collections.Generic;
using System.Linq;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyTasks : IEFMatTasksBuilder
    {
        protected List<ITask> _tasks;

        public EFMatCongruencyTaskConfig TaskConfg { get; set; }
        public EFMatCongruencyTaskControllerViewElements ViewElements { protected get; set; }
        public EFMatCongruencyTask PracticeTask { get; protected set; }
        public EFMatCongruencyTask RemedialTask { get; protected set; }
        public EFMatCongruencyTask AssessmentTask { get; protected set; }
        public List<ITask> Tasks { get => _tasks; }

        /// <summary>
        /// Reports 0 while no list has been built, instead of throwing.
        /// </summary>
        public int Count { get => _tasks?.Count ?? 0; }

        public EFMatCongruencyDataSource DataSource { get; set; }

        public virtual void BuildTasks()
        {
        }

        private EFMatCongruencyTask LastTask()
        {
            // Needs at least one task in Tasks, since Last() throws on an empty sequence; the cast
            // yields null for a task of another type.
            return Tasks.Last() as EFMatCongruencyTask;
        }

        protected virtual void CreateDataSource()
        {
        }

        //  default shallow clone
        protected virtual EFMatCongruencyTaskConfig ShallowCloneConfig(EFMatCongruencyTaskConfig taskConfg)
        {
            // Delegates to EFMatCloneUtil; a subclass overrides this to copy configs differently.
            return EFMatCloneUtil.ShallowClone(taskConfg);
        }

    }
}
