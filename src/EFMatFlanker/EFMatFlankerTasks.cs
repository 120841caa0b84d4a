/*
 * Assembles the ordered list of flanker tasks for one session. BuildTasks first creates and
 * configures the shared data source, then takes one of three paths: the new tutorial alone, a
 * task-only mode, or the full run. The full run is splash, an optional tutorial, optional practice
 * and remedial, and then assessment. Each stage has its own builder, which receives the data
 * source, a shallow clone of the task config and the view elements, and the built task is
 * appended. The stages that score the session set AssessmentTask to the task just added.
 */
using System.Collections.Generic;
using System.Linq;
using TaskPattern;
using EFMatCongruency;
using EFMatUI;

namespace EFMatFlanker
{
    public class EFMatFlankerTasks : EFMatCongruencyTasks
    {
        // Builders

        public override void BuildTasks()
        {
            _tasks = new List<ITask>();

            // This must come before any builder runs, because every builder is handed DataSource.
            CreateDataSource();

            var taskConfig = TaskConfg as EFMatFlankerTaskConfig;
            // The cast yields null for other config types, so enableNewTutorial is only honoured
            // on an EFMatFlankerTaskConfig; this path skips every other stage.
            if (taskConfig != null && taskConfig.enableNewTutorial)
            {
                // The new tutorial builder inherits the assessment builder's BaseBuilder and so
                // looks up the "assessment" dataset, which the data source adds only when
                // taskOnlyType is Full.
                BuildNewTutorial();
                return;
            }
            
            // Any non-Full value not matched below builds no task; the Assessment branch uses the
            // "taskOnly" dataset, which the data source adds only in non-Full modes.
            if (TaskConfg.taskOnlyType != EFMatCongruencyTaskConfig.TaskOnlyType.Full)
            {
                if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.Practice)
                {
                    BuildPracticeOnly();
                }
                else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.PracticeAndRemedial)
                {
                    BuildPracticeAndRemedialOnly();
                }
                else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.Assessment)
                {
                    BuildTaskOnly();
                }
                return;
            }

            BuildSplash();

            if (TaskConfg.enableTutorial)
            {
                BuildTutorial();
            }

            if (TaskConfg.enablePractice)
            {
                BuildPractice();
                // Remedial is built only when practice is, and always right after it, so it
                // follows practice in the run order.
                if (TaskConfg.enableRemedial)
                {
                    BuildRemedial();
                }
            }

            // Assessment is always last in the full run and becomes AssessmentTask.
            BuildAssessment();

        }

        // Software Tutorial
        private void BuildNewTutorial()
        {
            Tasks.Add(new EFMatFlankerNewTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
        }
        
        private void BuildPracticeOnly()
        {
            Tasks.Add(new EFMatFlankerPracticeOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
            AssessmentTask = LastTask();
        }
        
        private void BuildPracticeAndRemedialOnly()
        {
            Tasks.Add(new EFMatFlankerPracticeOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
            AssessmentTask = LastTask();
            
            Tasks.Add(new EFMatFlankerRemedialOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
            // This overwrites the value set after the practice-only task, so AssessmentTask ends
            // up as the remedial task.
            AssessmentTask = LastTask();
        }
        
        private void BuildTaskOnly()
        {
            Tasks.Add(new EFMatFlankerTaskOnlyTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
        }

        private void BuildSplash()
        {
            Tasks.Add(new EFMatFlankerSplashTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
        }

        private void BuildTutorial()
        {
            Tasks.Add(new EFMatFlankerTutorialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
        }

        private void BuildPractice()
        {
            Tasks.Add(new EFMatFlankerPracticeTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
        }

        private void BuildRemedial()
        {
            Tasks.Add(new EFMatFlankerRemedialTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
        }

        private void BuildAssessment()
        {
            Tasks.Add(new EFMatFlankerAssessmentTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = ShallowCloneConfig(TaskConfg),
                ViewElements = ViewElements,
                BuilderConfig = null,
            }.BuildTask());
            AssessmentTask = LastTask();
        }

        private EFMatFlankerTask LastTask()
        {
            // `as` yields null when the last task is not an EFMatFlankerTask, so AssessmentTask
            // can end up null.
            return Tasks.Last() as EFMatFlankerTask;
        }

        // DataSource

        protected override void CreateDataSource()
        {
            var dataSource = new EFMatFlankerDataSource();
            // Copies the stage flags and the algorithm from the task config and takes stimulusSets
            // from the view elements; the flags decide which datasets the data source creates.
            dataSource.Configure(new EFMatFlankerDataSourceConfig
            {
                // Base
                taskOnlyType = TaskConfg.taskOnlyType,
                enableTutorial = TaskConfg.enableTutorial,
                enablePractice = TaskConfg.enablePractice,
                enableRemedial = TaskConfg.enableRemedial,
                // Local
                algorithm = TaskConfg.algorithm,
                stimulusSets = ViewElements.stimulusSets,
                assessmentRoundsPerStim = TaskConfg.assessmentRoundsPerStim,
                practiceRoundsPerStim = TaskConfg.practiceRoundsPerStim,
            });
            DataSource = dataSource;
        }

        protected virtual EFMatFlankerTaskConfig ShallowCloneConfig(EFMatFlankerTaskConfig taskConfg)
        {
            // Each builder gets its own copy, so fields a builder writes on its config do not
            // reach TaskConfg or other builders; objects that those fields reference are still
            // shared.
            return EFMat.EFMatCloneUtil.ShallowClone<EFMatFlankerTaskConfig>(taskConfg);
        }
    }
}
