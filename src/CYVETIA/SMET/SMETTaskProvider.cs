/*
 * Builds the SMET task list: each call resets Tasks, creates a data source from the config's track
 * asset bundle, manifest, trial definitions and trials, then builds exactly one task. TutorialMode
 * selects the tutorial builder instead of the standard one. Each builder gets a shallow clone of
 * the config, so its write of Dataset does not reach the provider's TaskConfig, while
 * reference-typed fields stay shared.
 */
using System.Collections.Generic;
using TaskPattern;
using EFMat;

namespace CYVETIA.SMET {
	public class SMETTaskProvider {
		public SMETTaskConfig TaskConfig { get; set; }
		public SMETTaskControllerViewElements ViewElements { get; set; }
		public SMETTaskDataSource DataSource { get; set; }

		public List<ITask> Tasks { get; protected set; }
		/// <summary>
		/// Reports 0 before BuildTasks has created the list.
		/// </summary>
		public int Count => Tasks?.Count ?? 0;

		public virtual void BuildTasks() {
			Tasks = new List<ITask>();
			CreateDataSource();

			if (TaskConfig.TutorialMode) {
				BuildTask(new SMETTutorialTaskBuilder());
				return;
			}

			BuildTask(new SMETTaskBuilder());
		}

		protected void BuildTask(SMETTaskBuilder builder) {
			Tasks.Add(ConfigureBuilder(builder).BuildTask());
		}

		SMETTaskBuilder ConfigureBuilder(SMETTaskBuilder builder) {
			builder.DataSource = DataSource;
			builder.TaskConfig = ShallowCloneConfig(TaskConfig);
			builder.ViewElements = ViewElements;
			builder.BuilderConfig = null;
			return builder;
		}

		protected virtual void CreateDataSource() {
			var dataSource = new SMETTaskDataSource();
			dataSource.Configure(
				new SMETTaskDataSourceConfig() {
					TracksAssetBundle = TaskConfig.TracksAssetBundle,
					TracksManifestJson = TaskConfig.TracksManifestJson,
					TrialDefinitionsJson = TaskConfig.TrialDefinitionsJson,
					Trials = TaskConfig.Trials
				}
			);
			DataSource = dataSource;
		}

		SMETTaskConfig ShallowCloneConfig(SMETTaskConfig taskConfig) {
			return EFMatCloneUtil.ShallowClone<SMETTaskConfig>(taskConfig);
		}
	}
}
