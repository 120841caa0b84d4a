using System.Collections.Generic;

namespace TaskPattern
{
    /// <summary>
    /// Builds the list of tasks a controller runs, in running order. BuildTasks starts a new list,
    /// creates the data source, then adds the tutorial, practice and assessment tasks; each step
    /// adds nothing unless a subclass overrides it.
    /// </summary>
    public class GeneralTaskTasks
    {
        public List<ITask> Tasks { get; set; } = new List<ITask>();
        public ITaskConfig TaskConfig { get; set; }
        public ITaskViewElements ViewElements { get; set; }
        public ITaskDataSource DataSource { get; set; }

        public virtual void BuildTasks()
        {
            Tasks = new List<ITask>();
            CreateDataSource();
            CreateTutorialTask();
            CreatePracticeTask();
            CreateAssessmentTask();
        }

        protected virtual void CreateDataSource()
        {
        }

        protected virtual void CreateTutorialTask()
        {
        }

        protected virtual void CreatePracticeTask()
        {
        }

        protected virtual void CreateAssessmentTask()
        {
        }
    }
}
