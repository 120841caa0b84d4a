using System.Collections.Generic;
using System.Linq;
using EFMat;
using TaskPattern;
using UnityEngine;

namespace EFMatCorsi
{
    /// <summary>
    /// Scene references of a Corsi stage: the board and its buttons, the intro, splash and
    /// tutorial screens, the practice feedback, and the blocks' and the distractor's pictures.
    /// </summary>
    public class EFMatCorsiTaskControllerViewElements : MonoBehaviour, ITaskViewElements
    {
        public EFMatCorsiTaskViewElements taskViewElements;
        public EFmatTaskIntroViewElements introViewElements;
        public EFMatPracticeFeedbackViewElements practiceFeedbackElements;
        public MockTrialActivityViewElements mockTrialIntroViewElements;
        public MockTrialActivityViewElements mockTrialSplashViewElements;
        public MockTrialActivityViewElements mockTrialTutorialViewElements;
        public EFMatCorsiMockTrialViewElements mockTrialViewElements;
        public EFMatCorsiStimulusSet stimulusSet;
        public EFMatCongruencyStimulusSet distractorStimulusSet;
    }

    public class EFMatCorsiTaskControllerConfig : ITaskControllerConfig
    {
        public EFMatCorsiTaskControllerViewElements viewElements;
        public EFMatCorsiTaskConfig taskConfg;
    }

    /// <summary>
    /// Runs the Corsi stages in order (a remedial one only after a failed practice) and ends once
    /// they are done.
    /// </summary>
    public class EFMatCorsiTaskController : EFMatGeneralTaskController
    {
        protected EFMatCorsiTaskControllerConfig _config { get => Config as EFMatCorsiTaskControllerConfig; }

        protected override bool IsTaskRunner()
        {
            return true;
        }

        protected override void BuildTasks()
        {
            Tasks = new EFMatCorsiTasks
            {
                TaskConfg = _config.taskConfg,
                ViewElements = _config.viewElements
            };
            Tasks.BuildTasks();
        }

        protected override void AllTasksDone()
        {
            Debug.Log("[EFMatCorsiTaskController] AllTasksDone\n");
            TaskDone(null);
        }

        protected override void TaskDone(ITask task)
        {
            if (RouterHandlesTaskDone())
            {
                RoutedTaskDone(false);
                return;
            }
            ControllerDone();
        }
    }

    /// <summary>
    /// The stages of one Corsi run, in the order they run: a full run is the splash, the tutorial,
    /// practice and remedial when enabled, and the assessment; a task-only type runs that block
    /// alone.
    /// </summary>
    public class EFMatCorsiTasks : IEFMatTasksBuilder
    {
        protected List<ITask> _tasks;

        public EFMatCorsiTaskConfig TaskConfg { get; set; }
        public EFMatCorsiTaskControllerViewElements ViewElements { protected get; set; }
        public EFMatCorsiDataSource DataSource { get; set; }
        public List<ITask> Tasks { get => _tasks; }
        public int Count { get => _tasks == null ? 0 : _tasks.Count; }

        public void BuildTasks()
        {
            _tasks = new List<ITask>();
            CreateDataSource();

            switch (TaskConfg.taskOnlyType)
            {
                case EFMatCorsiTaskConfig.TaskOnlyType.Practice:
                    Add(new EFMatCorsiPracticeOnlyTaskBuilder());
                    return;
                case EFMatCorsiTaskConfig.TaskOnlyType.PracticeAndRemedial:
                    Add(new EFMatCorsiPracticeOnlyTaskBuilder());
                    Add(new EFMatCorsiRemedialOnlyTaskBuilder());
                    return;
                case EFMatCorsiTaskConfig.TaskOnlyType.Assessment:
                    Add(new EFMatCorsiTaskOnlyTaskBuilder());
                    return;
            }

            Add(new EFMatCorsiSplashTaskBuilder());
            if (TaskConfg.enableTutorial)
            {
                Add(new EFMatCorsiTutorialTaskBuilder());
            }
            if (TaskConfg.enablePractice)
            {
                Add(new EFMatCorsiPracticeTaskBuilder());
                if (TaskConfg.enableRemedial)
                {
                    Add(new EFMatCorsiRemedialTaskBuilder());
                }
            }
            Add(new EFMatCorsiAssessmentTaskBuilder());
        }

        /// <summary>
        /// Each stage gets its own copy of the config, since its builder writes its dataset there.
        /// </summary>
        private void Add(EFMatTaskBuilder builder)
        {
            builder.DataSource = DataSource;
            builder.TaskConfig = EFMatCloneUtil.ShallowClone(TaskConfg);
            builder.ViewElements = ViewElements;
            _tasks.Add(builder.BuildTask());
        }

        private void CreateDataSource()
        {
            DataSource = new EFMatCorsiDataSource().Configure(new EFMatCorsiDataSourceConfig
            {
                blockCount = ViewElements.taskViewElements.stimulusViewElements.stims.Count,
                fixedPracticeTrials = TaskConfg.fixedPracticeTrials,
                fixedRemedialTrials = TaskConfg.fixedRemedialTrials,
                numTrials = TaskConfg.numTrials,
                difficultyAlgorithm = TaskConfg.difficultyAlgorithm,
                sequencesType = TaskConfg.sequencesType
            });
        }
    }
}
