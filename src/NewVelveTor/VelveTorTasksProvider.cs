/*
 * Builds the ordered task list from the task config, after first creating one data source that
 * every phase shares. Each phase builder gets that data source, its own clone of the config and
 * the view elements, and its built task is appended in call order. Remedial can only follow
 * practice, assessment comes last, and taskOnly returns before any other phase is built.
 */
using System.Collections.Generic;

using JALVOTIA.Core;
using TaskPattern;

namespace NewVelveTor
{
	/// <summary>
	/// Builds the ordered task list: either the task-only phase alone, or tutorial, then practice
	/// (with remedial after it), then assessment.
	/// </summary>
	public class VelveTorTasksProvider : CoreTasksProvider
	{

		/// <summary>
		/// An as-cast, so this is null when TaskConfig is some other config type.
		/// </summary>
		private VelveTorTaskConfig _taskConfig { get { return this.TaskConfig as VelveTorTaskConfig; } }
		public VelveTorDataSource DataSource { get; set; }

		public override void BuildTasks()
		{
			// Starts a new list on each call.
			this._tasks = new List<ITask>();
			// Must come before any builder is configured, since ConfigureBuilder copies DataSource
			// into each builder.
			this.CreateDataSource();
			if (_taskConfig.taskOnly)
			{
				this.BuildTaskOnly();
				return;
			}
			if(_taskConfig.enableTutorial)
				this.BuildTutorial();
			if (_taskConfig.enablePractice)
			{
				this.BuildPractice();
				// Checked only inside the practice branch, so remedial is ignored when practice is
				// off.
				if (_taskConfig.enableRemedial)
				{
					this.BuildRemedial();
				}
			}
			this.BuildAssessment();
		}

		private void BuildTaskOnly()
		{
			this.BuildTask(new VelveTorTaskOnlyTaskBuilder());
		}

		private void BuildTutorial ()
		{
			this.BuildTask (new VelveTorTutorialTaskBuilder ());
		}

		private void BuildPractice ()
		{
			this.BuildTask (new VelveTorPracticeTaskBuilder ());
		}

		private void BuildRemedial()
		{
			this.BuildTask(new VelveTorRemedialTaskBuilder());
		}

		private void BuildAssessment ()
		{
			this.BuildTask (new VelveTorAssessmentTaskBuilder ());
		}

		private void BuildTask(CoreTaskBuilder builder)
		{
			this.Tasks.Add (this.ConfigureBuilder (builder).BuildTask ());
		}

		protected CoreTaskBuilder ConfigureBuilder (CoreTaskBuilder builder)
		{
			builder.DataSource = this.DataSource;
			// Each builder gets a separate clone, so one phase changing its config's fields does
			// not change the config the next phase receives.
			builder.TaskConfig = this.ShallowCloneConfig (_taskConfig);
			builder.ViewElements = this.ViewElements;
			builder.BuilderConfig = null;

			return builder;
		}

		protected virtual void CreateDataSource ()
		{
			VelveTorDataSource dataSource = new VelveTorDataSource ();
			// Copies trial selection, timing and dataset settings out of the task config; the cast
			// of ViewElements throws if they are not VelveTorTaskControllerViewElements.
			dataSource.Configure (new VelveTorDataSourceConfig ()
			{
				SelectorAlgorithm = _taskConfig.SelectorAlgorithm,
				TimeConstraint = _taskConfig.TimeConstraint,
				UseTrialCount = _taskConfig.UseTrialCount,
				TrialCount = _taskConfig.TrialCount,
				datasetSourceAssetSet = ((VelveTorTaskControllerViewElements)this.ViewElements).datasetSourceAssetSet,
				timingConfig = (VelveTorTimingConfig)_taskConfig.TimingConfig,
				fixedTrials = _taskConfig.fixedTrials,
				fixedPracticeTrials = _taskConfig.fixedPracticeTrials,
				datasetId = _taskConfig.datasetId,
				trialJsonFile = _taskConfig.trialJsonFile
			});

			this.DataSource = dataSource;
		}
		protected virtual CoreTaskConfig ShallowCloneConfig (CoreTaskConfig taskConfg)
		{
			return CoreTP.CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig> (taskConfg);
		}
	}
}
