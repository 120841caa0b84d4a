/*
 * Builds the named datasets a session can use and hands them out by key. Configure stores the
 * config and immediately calls CreateDataSets, so DatasetWithKey works only after Configure.
 * Practice and remedial datasets replay fixed trial lists, while assessment has no custom trials
 * and relies on the dataset's generated trials. Each dataset also gets its own evaluator.
 */
using System.Collections.Generic;
using Algorithm;
using Algorithm.ValueSource;
using Ashkatchap.Shared;
using EFMat;
using TaskCore;
using TaskPattern;
using UnityEngine;

namespace Ufov
{
    public class UfovDataSource : ITaskDataSource
    {
        private UfovDataSourceConfig _config;
        public List<UfovStimulusSet> StimulusSets { get; set; }
        private Dictionary<string, UfovDataset> _datasets;

        public void Configure(ITaskDataSourceConfig config)
        {
            _config = config as UfovDataSourceConfig;
            CreateDataSets();
        }

        protected virtual void CreateDataSets()
        {
	        _datasets = new Dictionary<string, UfovDataset>();
	        // In None mode remedial is added only when practice is also enabled, and assessment is
	        // always added. Practice, PracticeAndRemedial and any other value, Assessment
	        // included, build all three.
	        switch (_config.taskOnlyType)
	        {
		        case UfovTaskConfig.TaskOnlyType.None:
			        if (_config.enablePractice)
			        {
				        AddPractice();
				        if (_config.enableRemedial)
				        {
					        AddRemedial();
				        }
			        }
			        AddAssessment();
			        break;
		        case UfovTaskConfig.TaskOnlyType.Practice:
			        AddPractice();
			        AddRemedial();
			        AddAssessment();
			        break;
		        case UfovTaskConfig.TaskOnlyType.PracticeAndRemedial:
		        default:
			        AddPractice();
			        AddRemedial();
			        AddAssessment();
			        break;
	        }
        }

        private void AddPractice()
        {
	        var customPresentationDurationMs = new List<int>();
	        var customSpokes = new List<int>();
	        var customFoci = new List<int>();
	        customPresentationDurationMs.AddRange(new List<int>()
			{
				1000, 500, 250
			});
            customFoci.AddRange(new List<int>()
            {
                0, 0, 1
            });
	        customSpokes.AddRange(new List<int>()
			{
				0, 2, 6
			});
			// Three trials read column-wise: 1000 ms with focus 0 and spoke 0, then 500 ms with
			// focus 0 and spoke 2, then 250 ms with focus 1 and spoke 6.
			_datasets.Add("practice", new UfovDataset(_config)
	        .CreateCustomTrials(customPresentationDurationMs, customFoci, customSpokes)
			.CreateEvaluator());
        }
        private void AddRemedial()
        {
	        var customPresentationDurationMs = new List<int>();
	        var customSpokes = new List<int>();
	        var customFoci = new List<int>();
	        customPresentationDurationMs.AddRange(new List<int>()
			{
				1100, 600, 350
			});
			customSpokes.AddRange(new List<int>()
			{
				4, 2, 1
			});
			customFoci.AddRange(new List<int>()
			{
				0, 1, 1
			});
			// The lists are filled in a different order but passed as duration, focus, spoke,
			// which gives 1100 ms/focus 0/spoke 4, then 600/1/2, then 350/1/1.
			_datasets.Add("remedial", new UfovDataset(_config)
	        .CreateCustomTrials(customPresentationDurationMs, customFoci, customSpokes)
			.CreateEvaluator());
        }

        private void AddAssessment()
        {
	        _datasets.Add("assessment", new UfovDataset(_config)
		        .CreateTrials()
		        .CreateEvaluator());
        }

        /// <summary>
        /// An unknown key, for example "practice" when practice is disabled in None mode, logs an
        /// error and returns null instead of throwing.
        /// </summary>
        public virtual UfovDataset DatasetWithKey(string key)
        {
	        if (!_datasets.ContainsKey(key))
	        {
		        Debug.LogError($"[UfovDataSource] DatasetWithKey - ERROR: invalid key: {key}\n");
		        return null;
	        }
	        return _datasets[key];
        }
    }

    public class UfovDataSourceConfig : ITaskDataSourceConfig
    {
        public bool enablePractice;
        public bool enableRemedial;
        public UfovTaskConfig.TaskOnlyType taskOnlyType;

        public Algorithm.AdaptiveDifficultyAlgorithm.IAdaptiveDifficultyAlgorithm difficultyAlgorithm;
        public IDifficultyAlgorithmAdditionalTermination difficultyAlgorithmAdditionalTermination;
        public IValueSource presentationDuration;

        public int numSpokes;
        public string[] foci;
    }
}
