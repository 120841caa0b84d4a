/*
 * Reads the trial file once per BuildTasks into the shared item and response-type lists, then
 * builds each block from its own clone of the task config carrying a dataset, trial count,
 * stimulus set and configured data source. LoadItems must run before any BuildTask, since
 * DatasetOf picks from _items. Blocks are added to Tasks in the order they are built, so practice
 * and remedial precede the assessment.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CoreTP;
using JALVOTIA.Core;
using Newtonsoft.Json.Linq;
using TaskPattern;

namespace NewBack2
{
    /// <summary>
    /// Builds the Back2 task list: task-only, or practice (with remedial after it) followed by the
    /// assessment. Each block gets its own dataset: the items of the trial list that
    /// fixedPracticeTrials or fixedTrials pick by index (all items when empty).
    /// </summary>
    public class Back2TasksProvider : CoreTasksProvider
    {
        private Back2TaskConfig _taskConfig => TaskConfig as Back2TaskConfig;
        private Back2TaskControllerViewElements _viewElements => ViewElements as Back2TaskControllerViewElements;
        /// <summary>
        /// The same scenario objects can sit in several blocks' datasets at once.
        /// </summary>
        private List<Back2Scenario> _items;
        private List<string> _responseTypes;

        public override void BuildTasks()
        {
            _tasks = new List<ITask>();
            LoadItems();

            // taskOnly builds only the assessment, whatever the practice flags say.
            if (_taskConfig.taskOnly)
            {
                BuildTask(new Back2AssessmentTaskBuilder(), _taskConfig.fixedTrials);
                return;
            }
            if (_taskConfig.enablePractice)
            {
                BuildTask(new Back2PracticeTaskBuilder(), _taskConfig.fixedPracticeTrials);
                if (_taskConfig.enableRemedial)
                {
                    BuildTask(new Back2RemedialTaskBuilder(), _taskConfig.fixedPracticeTrials);
                }
            }
            BuildTask(new Back2AssessmentTaskBuilder(), _taskConfig.fixedTrials);
        }

        private void LoadItems()
        {
            string json = _viewElements.datasetSourceAssetSet.GetJsonText(_taskConfig.datasetId, _taskConfig.trialJsonFile);
            JObject root = JObject.Parse(json);
            // A missing "responseTypes" or "scenarios" key leaves an empty list rather than
            // failing.
            _responseTypes = root["responseTypes"]?.ToObject<List<string>>() ?? new List<string>();
            _items = root["scenarios"]?.Select(x => x.ToObject<Back2Scenario>()).ToList() ?? new List<Back2Scenario>();
        }

        private Back2Dataset DatasetOf(string fixedTrials)
        {
            Back2Dataset dataset = new Back2Dataset
            {
                responseTypes = _responseTypes,
                Evaluator = new Back2TrialEvaluator()
            };
            if (string.IsNullOrWhiteSpace(fixedTrials))
            {
                dataset.scenarios.AddRange(_items);
                return dataset;
            }
            // With 5 items, "2, 0, 9" yields items 2 then 0; order and duplicates are kept, so
            // "1,1" adds item 1 twice.
            foreach (string part in fixedTrials.Split(','))
            {
                // Indices outside the list, or not numbers, are skipped.
                if (int.TryParse(part.Trim(), out int index) && index >= 0 && index < _items.Count)
                {
                    dataset.scenarios.Add(_items[index]);
                }
            }
            return dataset;
        }

        private void BuildTask(CoreTaskBuilder builder, string fixedTrials)
        {
            Back2TaskConfig config = (Back2TaskConfig)CoreTPCloneUtil.CtpShallowClone<CoreTaskConfig>(_taskConfig);
            config.dataset = DatasetOf(fixedTrials);
            // The planned count is the picked count, 2 in the example above, not the length of the
            // whole list.
            config.plannedTrialCount = config.dataset.scenarios.Count;
            config.stimulusSet = _viewElements.stimulusSet;

            Back2DataSource dataSource = new Back2DataSource();
            // The data source is configured after the config already holds its dataset and
            // stimulus set.
            dataSource.Configure(new EFMat.EFMatDataSourceConfig { taskConfig = config });
            config.dataSource = dataSource;

            builder.DataSource = dataSource;
            builder.TaskConfig = config;
            builder.ViewElements = ViewElements;
            builder.BuilderConfig = null;
            Tasks.Add(builder.BuildTask());
        }
    }
}
