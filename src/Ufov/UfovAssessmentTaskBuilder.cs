/*
 * Builders for the three task variants, each taking its dataset by key from the shared data
 * source. The assessment builder wires config, dataset, item configurator, stimulus set and view
 * config onto the base builder. The practice-only builder reuses that wiring but swaps in the
 * practice task, a stimulus view with feedback elements and a practice response view. The remedial
 * builder inherits all the practice choices and swaps only the task and the dataset.
 */
using EFMat;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Ufov
{
    public class UfovAssessmentTaskBuilder : UfovBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var b = base.BaseBuilder();

            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so this one call picks "assessment", "practice" or "remedial"
            // depending on the concrete builder. The result is stored on the config before
            // SetTaskConfig hands it over.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            b.SetTaskConfig(_taskConfig);

            var key = "";
            b.SetItemConfigurator(ItemConfiguratorWithKey(key));

            // Null when no stimulus set in the view elements has the configured key.
            var ss = UseStimulusSet(_taskConfig.stimulusSetKey);
            b.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset, ss));

            // The base UseTaskViewConfig ignores its flag and returns a new UfovTaskViewConfig.
            b.SetTaskViewConfig(UseTaskViewConfig(true));

            return b;
        }

        protected override UfovDataset UseDataset(UfovDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }

        protected override TaskPattern.ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
        }

        protected override TaskPattern.ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override TaskPattern.ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }
    }

    public class UfovPracticeOnlyTaskBuilder : UfovAssessmentTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var b = base.BaseBuilder();
            return b;
        }
        
        protected override TaskPattern.GeneralTask UseTask()
        {
            return new UfovPracticeTask();
        }

        protected override TaskPattern.GeneralTaskResponseView UseResponseView()
        {
            return new UfovPracticeResponseView();
        }

        protected override UfovDataset UseDataset(UfovDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }

        protected override TaskPattern.GeneralTaskView UseStimulusView()
        {
            return new UfovPracticeStimulusView()
            {
                practiceFeedbackElements = _viewElements.practiceFeedbackElements
            };
        }
    }

    public class UfovRemedialTaskBuilder : UfovPracticeOnlyTaskBuilder
    {
        protected override TaskPattern.GeneralTask UseTask()
        {
            return new UfovRemedialTask();
        }

        protected override UfovDataset UseDataset(UfovDataSource dataSource)
        {
            return dataSource.DatasetWithKey("remedial");
        }
    }
}
