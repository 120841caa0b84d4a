/*
 * Builds the ordered list of Mot tasks. BuildTasks first creates one data source from the task
 * config and then adds tasks built by the builders. A task-only mode adds just practice, practice
 * then remedial, or assessment. Normal mode adds practice and remedial when they are enabled and
 * always ends with assessment. Every builder shares the data source and view elements but gets its
 * own ShallowCloneConfig result, since the builders write dataSource and dataset into the config.
 */
using EFMat;
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace Mot {
	public class MotTasks : IEFMatTasksBuilder {
		private List<ITask> _tasks;

		public MotTaskConfig TaskConfig { get; set; }
		public MotTaskControllerViewElements ViewElements { protected get; set; }

		public List<ITask> Tasks { get { return _tasks; } }
		/// <summary>
		/// Count is 0 until BuildTasks has run.
		/// </summary>
		public int Count { get { return _tasks != null ? _tasks.Count : 0; } }

		public MotDataSource DataSource { get; set; }

		public void BuildTasks() {
			// Each call starts a new list and a new data source, discarding earlier tasks.
			_tasks = new List<ITask>();

			CreateDataSource();

			// if need to do only one task ...
			if (TaskConfig.taskOnlyType != MotTaskConfig.TaskOnlyType.None) {
				if (TaskConfig.taskOnlyType == MotTaskConfig.TaskOnlyType.Practice) {
					BuildPracticeOnly();
				} else if (TaskConfig.taskOnlyType == MotTaskConfig.TaskOnlyType.PracticeAndRemedial) {
					BuildPracticeAndRemedialOnly();
				} else if (TaskConfig.taskOnlyType == MotTaskConfig.TaskOnlyType.Assessment) {
					BuildAssessment();
				}
				// Task-only modes return here, so the enable flags are never read; an unmatched
				// mode leaves the list empty.
				return;
			}

			// In normal mode the list order is practice, remedial, assessment.
			if (TaskConfig.enablePractice) { BuildPracticeOnly(); }
			if (TaskConfig.enableRemedial) { BuildRemedial(); }
			BuildAssessment();
		}

		private void BuildPracticeOnly() {
			Tasks.Add(new MotPracticeTaskBuilder() {
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null,
			}.BuildTask());
		}

		private void BuildRemedial() {
			Tasks.Add(new MotRemedialTaskBuilder() {
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null,
			}.BuildTask());
		}

		private void BuildPracticeAndRemedialOnly() {
			Tasks.Add(new MotPracticeTaskBuilder() {
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null,
			}.BuildTask());

			Tasks.Add(new MotRemedialTaskBuilder() {
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null,
			}.BuildTask());
		}

		private void BuildAssessment() {
			Tasks.Add(new MotAssessmentTaskBuilder() {
				DataSource = DataSource,
				TaskConfig = ShallowCloneConfig(TaskConfig),
				ViewElements = ViewElements,
				BuilderConfig = null,
			}.BuildTask());
		}

		/// <summary>
		/// Copies the task config fields into the data source config. Configure builds the datasets
		/// immediately, which is why this runs before any builder asks for a dataset.
		/// </summary>
		protected virtual void CreateDataSource() {
			MotDataSource source = new MotDataSource();
			source.Configure(new MotDataSourceConfig() {
				RandomDeviationAlgorithm = TaskConfig.RandomDeviationAlgorithm,
				numberOfDots = TaskConfig.numberOfDots,
				cueingTime = TaskConfig.cueingTime,
				trackingTime = TaskConfig.trackingTime,
				circleFitsScreenSize = TaskConfig.circleFitsScreenSize,
				dotVelocity = TaskConfig.dotVelocity,
				sizingConfig = TaskConfig.sizingConfig,
				enablePractice = TaskConfig.enablePractice,
				enableRemedial = TaskConfig.enableRemedial,
				taskOnlyType = TaskConfig.taskOnlyType,
				difficultyAlgorithm = TaskConfig.difficultyAlgorithm,
				difficultyAlgorithmAdditionalTermination = TaskConfig.difficultyAlgorithmAdditionalTermination,
				targetsPerBlock = TaskConfig.targetsPerBlock,
				nonTargetsPerBlock = TaskConfig.nonTargetsPerBlock
			});
			DataSource = source;
		}

		protected virtual MotTaskConfig ShallowCloneConfig(MotTaskConfig taskConfg) {
			return EFMatCloneUtil.ShallowClone(taskConfg);
		}
	}
}
