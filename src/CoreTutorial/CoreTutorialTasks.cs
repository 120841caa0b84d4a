/*
 * Builds the tutorial's task list: a single assessment task made by
 * CoreTutorialAssessmentTaskBuilder from the result of ShallowCloneConfig. BuildTasks replaces any
 * earlier list, so calling it again does not duplicate tasks. Before the first build, Tasks is
 * null and Count reports 0.
 */
using EFMat;
using System.Collections.Generic;
using TaskPattern;

namespace CoreTutorial
{
     public  class CoreTutorialTasks : IEFMatTasksBuilder
     {
        public CoreTutorialTaskConfig TaskConfig { get; set; }
        /// <summary>
        /// The getter is protected, so only this class and subclasses can read the elements after
        /// they are set.
        /// </summary>
        public CoreTutorialTaskControllerViewElements ViewElements { protected get; set; }
         private List<ITask> _tasks;

         public List<ITask> Tasks { get { return _tasks; } }

        public int Count { get { return _tasks?.Count ?? 0; } }

        public void BuildTasks()
        {
            _tasks = new List<ITask>();

             BuildAssessment();
         }

        private void BuildAssessment()
        {
            // The builder receives the result of ShallowCloneConfig rather than TaskConfig itself;
            // subclasses can override that hook to change how the config is copied.
            var assessmentBuilder = new CoreTutorialAssessmentTaskBuilder()
            {
                TaskConfig = ShallowCloneConfig(TaskConfig),
                ViewElements = ViewElements,
                BuilderConfig = null
            }.BuildTask();

            Tasks.Add(assessmentBuilder);
        }

        /// <summary>
        /// TaskConfig must be non-null before BuildTasks, or this call throws.
        /// </summary>
        protected virtual CoreTutorialTaskConfig ShallowCloneConfig(CoreTutorialTaskConfig taskConfg)
        {
            return taskConfg.ShallowClone();
        }
    }
}
