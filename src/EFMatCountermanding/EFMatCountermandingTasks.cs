/*
 * Assembles the ordered list of countermanding tasks. It first configures one shared data source
 * from the task config, then creates one builder per stage. Each builder receives that data
 * source, the shared view elements and a config produced by ShallowCloneConfig, and its built task
 * is appended to Tasks. A non-None taskOnlyType builds just the named stage or stages. Otherwise
 * the enable flags select a splash, then target, nontarget and mixed stages, ending with the mixed
 * assessment. AssessmentTask is reassigned by each assessment and "only" builder, so the last such
 * assignment wins.
 */
using System.Linq;
using System.Collections.Generic;
using EFMatCongruency;
using TaskPattern;
using TDK.TaskStimuli;
using TDK.TaskResponse;
using UnityEngine;
using EFMat;
using TDK.EL;

namespace EFMatCountermanding
{
    public class EFMatCountermandingTasks: EFMatCongruencyTasks
    {
        /// <summary>
        /// Tasks are appended in this method's call order, which is the order they appear in the
        /// list.
        /// </summary>
        public override void BuildTasks()
        {
            Debug.Log("[EFMatCountermandingTasks] BuildTasks\n");
            // The list is reset first, so calling BuildTasks again does not keep tasks from an
            // earlier call.
            _tasks = new List<ITask>();
            // This must run before any builder because every builder reads DataSource.
            CreateDataSource();
            // Any non-None taskOnlyType skips the splash and all tutorials. A value not matched by
            // a branch below builds nothing but still returns.
            if (TaskConfg.taskOnlyType != EFMatCongruencyTaskConfig.TaskOnlyType.None) {
                if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.TargetPractice) {
                    BuildTargetPracticeOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.TargetPracticeAndRemedial) {
                    BuildTargetPracticeAndRemedialOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.TargetAssessment) {
                    BuildTargetAssessmentOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.NonTargetPractice) {
                    BuildNonTargetPracticeOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.NonTargetPracticeAndRemedial) {
                    BuildNonTargetPracticeAndRemedialOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.NonTargetAssessment) {
                    BuildNonTargetAssessmentOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.Practice) {
                    BuildMixedPracticeOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.PracticeAndRemedial) {
                    BuildMixedPracticeAndRemedialOnly();
                } else if (TaskConfg.taskOnlyType == EFMatCongruencyTaskConfig.TaskOnlyType.Assessment) {
                    BuildTaskOnly();
                }
                return;
            } 
            // Full flow order: splash, target stages, nontarget stages, then mixed stages. Within
            // each group the order is tutorial, practice, remedial, assessment.
            BuildSplash();
            if (TaskConfg.enableTargetTutorial) {
                BuildTargetTutorial();
            }
            if (TaskConfg.enableTargetPractice) {
                BuildTargetPractice();
                // A remedial stage is built only when its practice is enabled. With
                // enableTargetPractice false, enableTargetRemedial has no effect.
                if (TaskConfg.enableTargetRemedial) {
                    BuildTargetRemedial();
                }
            }
            if (TaskConfg.enableTargetAssessment) {
                BuildTargetAssessment();
            }
            if (TaskConfg.enableNonTargetTutorial) {
                BuildNonTargetTutorial();
            }
            if (TaskConfg.enableNonTargetPractice) {
                BuildNonTargetPractice();
                if (TaskConfg.enableNonTargetRemedial) {
                    BuildNonTargetRemedial();
                }
            }
            if (TaskConfg.enableNonTargetAssessment) {
                BuildNonTargetAssessment();
            }
            if (TaskConfg.enableMixedTutorial) {
                BuildTutorial();
            }
            if (TaskConfg.enableMixedPractice) {
                BuildPractice();
                if (TaskConfg.enableMixedRemedial) {
                    BuildRemedial();
                }
            }
            // The mixed assessment is always built, whatever the flags, so after a full build
            // AssessmentTask refers to the mixed assessment task.
            BuildAssessment();
        }

        private void BuildTargetPracticeOnly()
        {
            // Passing ShallowCloneConfig(TaskConfg) rather than TaskConfg itself matters because
            // BuildTask writes dataSource, dataset and stimulusSet into the config it is given.
            this.Tasks.Add(new EFMatCountermandingTargetPracticeOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            // In taskOnly mode the practice task itself becomes AssessmentTask.
            this.AssessmentTask = LastTask();
        }

        private void BuildTargetPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatCountermandingTargetPracticeOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
            this.Tasks.Add(new EFMatCountermandingTargetRemedialOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            // This overwrites the practice assignment just above, so AssessmentTask ends as the
            // remedial task.
            this.AssessmentTask = LastTask();
        }

        private void BuildTargetAssessmentOnly()
        {
            this.Tasks.Add(new EFMatCountermandingTargetAssessmentOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }

        private void BuildNonTargetPracticeOnly()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetPracticeOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }

        private void BuildNonTargetPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetPracticeOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
            this.Tasks.Add(new EFMatCountermandingNonTargetRemedialOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }
        
        private void BuildNonTargetAssessmentOnly()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetAssessmentOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }

        private void BuildMixedPracticeOnly()
        {
            this.Tasks.Add(new EFMatCountermandingMixedPracticeOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }

        private void BuildMixedPracticeAndRemedialOnly()
        {
            this.Tasks.Add(new EFMatCountermandingMixedPracticeOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
            this.Tasks.Add(new EFMatCountermandingMixedRemedialOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }

        /// <summary>
        /// Unlike the other taskOnly branches, this one adds the task without assigning
        /// AssessmentTask.
        /// </summary>
        private void BuildTaskOnly()
        {
            this.Tasks.Add(new EFMatCountermandingTaskOnlyTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }

        private void BuildSplash()
        {
            this.Tasks.Add(new EFMatCountermandingSplashTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildTargetTutorial()
        {
            this.Tasks.Add(new EFMatCountermandingTargetTutorialBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildTargetPractice()
        {
            this.Tasks.Add(new EFMatCountermandingTargetPracticeBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildTargetRemedial()
        {
            this.Tasks.Add(new EFMatCountermandingTargetRemedialTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildTargetAssessment()
        {
            this.Tasks.Add(new EFMatCountermandingTargetAssessmentTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }
        private void BuildNonTargetTutorial()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetTutorialTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildNonTargetPractice()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetPracticeTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildNonTargetRemedial()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetRemedialTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildNonTargetAssessment()
        {
            this.Tasks.Add(new EFMatCountermandingNonTargetAssessmentTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }
        private void BuildTutorial()
        {
            this.Tasks.Add(new EFMatCountermandingTutorialTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildPractice()
        {
            this.Tasks.Add(new EFMatCountermandingPracticeTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildRemedial()
        {
            this.Tasks.Add(new EFMatCountermandingRemedialTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
        }
        private void BuildAssessment()
        {
            this.Tasks.Add(new EFMatCountermandingAssessmentTaskBuilder() { DataSource = this.DataSource, TaskConfig = ShallowCloneConfig(TaskConfg), ViewElements = this.ViewElements, BuilderConfig = null }.BuildTask());
            this.AssessmentTask = LastTask();
        }
        /// <summary>
        /// Returns the most recently added task, used right after each Add.
        /// </summary>
        private EFMatCountermandingTask LastTask()
        {
            // The as cast yields null when the last task is not an EFMatCountermandingTask.
            // Tasks.Last() throws if the list is empty.
            return this.Tasks.Last() as EFMatCountermandingTask;
        }

        /// <summary>
        /// Copies the enable flags and per-side round counts from TaskConfg, plus the stimulus sets
        /// from ViewElements, into the data source config.
        /// </summary>
        protected override void CreateDataSource()
        {
            Debug.Log("[EFMatCountermandingTasks] CreateDataSource\n");
            var dataSource = new EFMatCountermandingDataSource();
            dataSource.Configure(new EFMatCountermandingDataSourceConfig()
            {
                taskOnly = TaskConfg.taskOnly,
                enableTargetPractice = TaskConfg.enableTargetPractice,
                enableTargetRemedial = TaskConfg.enableTargetRemedial,
                enableTargetAssessment = TaskConfg.enableTargetAssessment,
                enableNonTargetPractice = TaskConfg.enableNonTargetPractice,
                enableNonTargetRemedial = TaskConfg.enableNonTargetRemedial,
                enableNonTargetAssessment = TaskConfg.enableNonTargetAssessment,
                enableMixedPractice = TaskConfg.enableMixedPractice,
                enableMixedRemedial = TaskConfg.enableMixedRemedial,
                stimulusSets = ViewElements.stimulusSets,
                numPracticeRoundsEachSide = TaskConfg.numPracticeRoundsEachSide,
                numTrainingRoundsEachSide = TaskConfg.numTrainingRoundsEachSide,
                numMixedPracticeLeftTargetRounds = TaskConfg.numMixedPracticeLeftTargetRounds,
                numMixedPracticeRightTargetRounds = TaskConfg.numMixedPracticeRightTargetRounds,
                numMixedPracticeLeftNonTargetRounds = TaskConfg.numMixedPracticeLeftNonTargetRounds,
                numMixedPracticeRightNonTargetRounds = TaskConfg.numMixedPracticeRightNonTargetRounds,
                numMixedLeftTargetRounds = TaskConfg.numMixedLeftTargetRounds,
                numMixedRightTargetRounds = TaskConfg.numMixedRightTargetRounds,
                numMixedLeftNonTargetRounds = TaskConfg.numMixedLeftNonTargetRounds,
                numMixedRightNonTargetRounds = TaskConfg.numMixedRightNonTargetRounds,
            });
            // Assigned only after Configure, so DataSource is never seen in an unconfigured state.
            DataSource = dataSource;
        }

        /// <summary>
        /// Virtual, so a subclass can change how each builder's config copy is made.
        /// </summary>
        protected virtual EFMatCongruencyTaskConfig ShallowCloneConfig(EFMatCongruencyTaskConfig taskConfg) {
            return EFMatCloneUtil.ShallowClone(taskConfg);
        }
    }
}
