/*
 * Turns an EFMatRuleSwitch task config into a configured GeneralTaskBuilder for the rule-switch
 * assessment, and supplies the parts the general task pattern asks for through its overridable Use
 * hooks. BaseBuilder takes the builder from the base class and fills the shared _taskConfig with
 * the data source, the dataset returned by the virtual UseDataset, and the stimulus set for the
 * config's stimType. From those it derives the item configurator, that configurator's config, and
 * a simple-sequence algorithm sized to the dataset. Through IsLetterNumber, stimType also decides
 * whether the trial logger, summary logger and accumulator are the letter-number or the standard
 * variants.
 */
using CoreSequence;
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;
using ITaskActivityConfig = TaskPattern.ITaskActivityConfig;
using ITaskViewElements = TaskPattern.ITaskViewElements;

namespace EFMatRuleSwitch
{
    /// <summary>
    /// This is also the base of the color assessment, practice and new tutorial builders, so any
    /// change to BaseBuilder or to the logger choices reaches those tasks as well.
    /// </summary>
    public class EFMatRuleSwitchAssessmentTaskBuilder : EFMatRuleSwitchBaseTaskBuilder
    {


        public EFMatRuleSwitchAssessmentTaskBuilder()
        {
        }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            GeneralTaskBuilder builder = base.BaseBuilder();

            // task - note the specific cast. Works because we claim the GeneralTaskBuilder type
            _taskConfig.dataSource = _dataSource;
            // The dataset has to be set before the item configurator config and the algorithm
            // config below, because both read _taskConfig.dataset. UseDataset is virtual, so
            // subclasses pick the key; for example, the color assessment builder returns
            // color_assessment.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            
            
            string key = StimTypeToKey(_taskConfig.stimType);
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(key);
            
            
            builder.SetTaskConfig(_taskConfig);

            // _taskConfig must be an EFMatRuleSwitchTaskConfig. For any other type the as-cast
            // yields null and reading stimType throws NullReferenceException. The enum name
            // becomes the string key that ItemConfiguratorWithKey matches on.
            string stimTypeKey = (_taskConfig as EFMatRuleSwitchTaskConfig).stimType.ToString();
            Debug.Log(stimTypeKey);
            
            builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));

            // item config
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            
            // algorithm
            int datasetCount = _taskConfig.dataset.Count;
            // The algorithm config is sized from the dataset's item count. For example, a 40-item
            // dataset passes 40 to UseSimpleSequenceAlgorithmConfig.
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(datasetCount));
            
            return builder;
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("mixed_assessment");
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return _viewElements.taskViewElements.responseViewElements;
        }

        protected override ITaskActivity UseTaskIntro()
        {
            return new MockTrialActivityIntro();
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            // The mixed assessment intro warns that rules will change and starts without waiting
            // for a click. Its mock trial provider uses the Mixed type, to match the
            // mixed_assessment dataset.
            return new MockTrialActivityIntroConfig
            {
                // SplashView
                infoViewConfig = new EFMatInfoViewConfig
                {
                    title = "Your turn!",
                    body = "Watch out, the rules will change now! Sometimes you will match by color and other times by shape. Be fast and accurate. ",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatRuleSwitchMockTrialProvider()
                    .SetViewElements(_viewElements.mockTrialViewElements)
                    .SetConfig(new EFMatRuleSwitchMockTrialViewConfig
                    {
                        mockTrialType = EFMatRuleSwitchMockTrialViewConfig.MockTrialType.Mixed
                    })
            };
        }

        protected override ITaskView UseTaskIntroView()
        {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }

        protected override EFMatCongruencyItemConfigurator ItemConfiguratorWithKey(string stimTypeKey)
        {
            // The key is the stimType enum name built in BaseBuilder, so only
            // StimType.LetterNumbers ("LetterNumbers") selects the letter-number configurator.
            // Every other value, including an unmatched string, gets the standard configurator.
            switch (stimTypeKey)
            {
                case "LetterNumbers":
                    return new EFMatRuleSwitchLetterNumberItemConfigurator();

                default:
                    return new EFMatRuleSwitchItemConfigurator();
            }
        }

        protected override GeneralTaskTrialLogger UseTrialLogger()
        {
            if (IsLetterNumber())
            {
                return new EFMatRuleSwitchLetterNumberTrialLogger();
            }

            return new EFMatRuleSwitchTrialLogger();
        }

        protected override GeneralTaskSummaryLogger UseSummaryLogger()
        {
            if (IsLetterNumber())
            {
                return new EFMatRuleSwitchLetterNumberSummaryLogger();
            }

            return new EFMatRuleSwitchSummaryLogger();
        }

        protected override GeneralTaskAccumulator UseAccumulator()
        {
            if (IsLetterNumber())
            {
                return new EFMatRuleSwitchLetterNumberAccumulator();
            }

            return new EFMatRuleSwitchAccumulator();
        }
        
        
        /// <summary>
        /// The trial logger, summary logger and accumulator hooks all share this test, so the three
        /// stay on the same variant. It has the same precondition as BaseBuilder: a config of
        /// another type makes config null and throws.
        /// </summary>
        private bool IsLetterNumber()
        {
            EFMatRuleSwitchTaskConfig config = _taskConfig as EFMatRuleSwitchTaskConfig;

            if (config.stimType == EFMatCongruencyDatasetItem.StimType.LetterNumbers) {
                return true;
            }
            return false;
        }
    }
}
