/*
 * Loads one trial file for the configured dataset and builds four datasets from it under fixed
 * keys, which the builders then fetch by key. Configure must run before DatasetWithKey, because
 * the dictionary exists only after Configure.
 */
using System.Collections.Generic;
using Algorithm.AlgorithmTimeConstraints;
using TaskPattern;
using UnityEngine;
using Algorithm.ItemSelector;
using JALVOTIA;

namespace NewVelveTor
{
	public class VelveTorDataSource : ITaskDataSource
	{
		private VelveTorDataSourceConfig _config;
		private Dictionary<string, VelveTorDataset> _datasets;

		public void Configure(ITaskDataSourceConfig config)
		{
			this._config = config as VelveTorDataSourceConfig;
			this.CreateDataSets ();
		}

		private void CreateDataSets ()
		{
			// The JSON text comes from the asset set by dataset id and trial file name, and this
			// one loader feeds every dataset.
			JALVOTIA.DatasetConfigLoader loader = new VelveTorDatasetConfigLoader().Load(
				null, 
				this._config.datasetSourceAssetSet.GetJsonText(
					this._config.datasetId, 
					this._config.trialJsonFile
				) 
			);

			this._datasets = new Dictionary<string, VelveTorDataset>();
			// Only the default dataset gets the selector, time and trial count settings. Practice
			// and remedial both pick the fixed practice indices, and tutorial has no trials.
			this._datasets.Add("default", this.StandardDataset(this._config.fixedTrials, loader));
			this._datasets.Add("practice", this.PracticeDataset(this._config.fixedPracticeTrials, loader));
			this._datasets.Add("remedial", this.PracticeDataset(this._config.fixedPracticeTrials, loader));
			this._datasets.Add("tutorial", this.TutorialDataset());

			this.ApplyTiming(this._datasets["default"]);
			this.ApplyTiming(this._datasets["practice"]);
			this.ApplyTiming(this._datasets["remedial"]);
		}

		private VelveTorDataset StandardDataset(string fixedTrials, JALVOTIA.DatasetConfigLoader loader)
		{
			VelveTorDataset dataset = new VelveTorDataset();
			// The algorithm, time and count settings are set before the trials are created. Init
			// runs last, once the trials and the evaluator exist.
			dataset.SetAlgorithm(this._config.SelectorAlgorithm);
			dataset.SetTimeConstraints(this._config.TimeConstraint);
			dataset.SetTrialCountConstraints(this._config.UseTrialCount, this._config.TrialCount);
			// The cast throws if the loader is not a VelveTorDatasetConfigLoader.
			dataset.CreateTrials(fixedTrials, (VelveTorDatasetConfigLoader)loader);
			dataset.CreateEvaluator();
			dataset.Init();

			return dataset;
		}

		private VelveTorDataset PracticeDataset(string fixedTrials, JALVOTIA.DatasetConfigLoader loader)
		{
			VelveTorDataset dataset = new VelveTorDataset();
			dataset.CreateTrials(this._config.fixedPracticeTrials, (VelveTorDatasetConfigLoader) loader);
			dataset.CreateEvaluator();
			dataset.Init();

			return dataset;
		}

		private VelveTorDataset TutorialDataset()
		{
			VelveTorDataset dataset = new VelveTorDataset();
			dataset.CreateZeroTrials();
			dataset.CreateEvaluator();
			dataset.Init();

			return dataset;
		}

		private void ApplyTiming(VelveTorDataset dataset)
		{
			foreach(VelveTorDatasetItem trial in dataset.Trials)
			{
			}
		}

		public virtual VelveTorDataset DatasetWithKey(string key)
		{
			// An unknown key logs an error and returns null to the caller.
			if (!this._datasets.ContainsKey(key))
			{
				Debug.LogError("[VelveTorDataSource] DatasetWithKey - ERROR: invalid key: " + key + "\n");
				return null;
			}

			return this._datasets[key];
		}
	}
}
