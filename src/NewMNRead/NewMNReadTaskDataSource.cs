/*
 * Builds the task's datasets when Configure is called. The downloaded trial file is read in full
 * from disk, parsed into sentence configs, and wrapped in a single dataset stored under the key
 * assessment.
 */
using System.Collections.Generic;
using System.IO;
using Downloadable;
using UnityEngine;

namespace NewMNRead {
public class NewMNReadTaskDataSource : TaskPattern.ITaskDataSource {
	protected NewMNReadTaskDataSourceConfig _config;
	protected Dictionary<string, NewMNReadTaskDataset> _datasets;

	public void Configure(TaskPattern.ITaskDataSourceConfig config) {
		_config = config as NewMNReadTaskDataSourceConfig;
		CreateDataSets();
	}

	protected NewMNReadTrialStimulusConfigSet LoadTrialData(string dataSetId) {
		return NewMNReadTrialStimulusConfigSet.FromTrialData(System.IO.File.ReadAllText((_config.RawDownloadedTaskData as DownloadableBase).DownloadPath));
	}

	protected virtual void CreateDataSets() {
		// Recreated on each call, so configuring again replaces rather than duplicates the
		// assessment entry.
		_datasets = new Dictionary<string, NewMNReadTaskDataset>();

		CreateAssessment();
	}

	void CreateAssessment() {
		// Set up Dataset Config
		var datasetConfig = new NewMNReadTaskDatasetConfig {
			TaskConfig = _config.TaskConfig,
			StimulusDisplayOptions = _config.TaskConfig.StimulusDisplayOptions,
			TrialStimulusConfigs = LoadTrialData(_config.DatasetId)
		};

		// Create the dataset
		_datasets.Add("assessment", new NewMNReadTaskDataset(datasetConfig).CreateTrials());
	}

	public virtual NewMNReadTaskDataset DatasetWithKey(string key) {
		// Unknown keys give null rather than throwing.
		if(!_datasets.ContainsKey(key)) {
			return null;
		}

		return _datasets[key];
	}
}

public class NewMNReadTaskDataSourceConfig: TaskPattern.ITaskDataSourceConfig {
	public NewMNReadTaskConfig TaskConfig { get; set; }
	public string DatasetId { get; set; }
	public IDownloadable RawDownloadedTaskData { get; set; }
}
} // NewMNRead
