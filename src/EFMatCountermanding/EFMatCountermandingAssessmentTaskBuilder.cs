/*
 * Builds the mixed countermanding assessment task. It fills the task config with the data source,
 * the "mixedassessment" dataset and the "default" stimulus set, then passes that config, an item
 * configurator and a simple sequence algorithm to the builder returned by BaseBuilder. Subclasses
 * reuse BuildTask unchanged and differ only through the Use* overrides: dataset key, task type,
 * stimulus view and intro. The view-element overrides here supply the real elements where the
 * countermanding base returns null.
 */
using EFMat;
using EFMatCongruency;
using TaskPattern;
using UnityEngine;

namespace EFMatCountermanding
{
    public class EFMatCountermandingAssessmentTaskBuilder : EFMatCountermandingBaseTaskBuilder
    {
        public override ITask BuildTask()
        {
            var builder = BaseBuilder();
            _taskConfig.dataSource = _dataSource;
            // UseDataset is virtual, so this same BuildTask loads "mixedpractice",
            // "nontargetassessment" and the other keys in subclasses. The dataset must be set
            // here, before the item configurator config and the length below, because both read
            // it.
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            string stimSetkey = "default";
            _taskConfig.stimulusSet = _dataSource.StimulusSetWithKey(stimSetkey);
            builder.SetTaskConfig(_taskConfig);
            // The countermanding base's ItemConfiguratorWithKey ignores this key and returns a new
            // EFMatCountermandingItemConfigurator.
            string stimTypeKey = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(stimTypeKey));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));
            // The trial count equals the dataset size: a dataset with 40 entries gives a simple
            // sequence of length 40.
            int length = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(length));
            return builder.Build(BuilderConfig);
        }

        protected override EFMatCongruencyDataset UseDataset(EFMatCongruencyDataSource dataSource) {
            return dataSource.DatasetWithKey("mixedassessment");
        }
        /// <summary>
        /// These three overrides replace the base builder's nulls with elements from
        /// _viewElements.taskViewElements, and every builder derived from this one inherits them.
        /// </summary>
        protected override ITaskViewElements UseTaskViewElements() { return _viewElements.taskViewElements; }

        protected override ITaskViewElements UseStimulusViewElements() { return _viewElements.taskViewElements.stimulusViewElements; }

        protected override ITaskViewElements UseResponseViewElements() { return _viewElements.taskViewElements.responseViewElements; }

        protected override ITaskActivity UseTaskIntro() { return new MockTrialActivityIntro(); }

        /// <summary>
        /// The intro runs a Mixed mock trial showing both alien rules. It is set not to wait for a
        /// click, with zero autoplay delay and an empty button label.
        /// </summary>
        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return new MockTrialActivityIntroConfig()
            {
                infoViewConfig = new EFMatInfoViewConfig() {
                    title = "Yellow and Blue Alien Game",
                    body = "If you see a yellow alien, tap on the same side.\nIf you see a blue alien, tap on the opposite side.\nBe fast and accurate.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatCountermandingMockTrialProvider()
                .SetViewElements(_viewElements.mockTrialViewElements)
                .SetConfig(new EFMatCountermandingMockTrialViewConfig() {
                    mockTrialType = EFMatCountermandingMockTrialViewConfig.MockTrialType.Mixed
                })
            };
        }
        protected override ITaskView UseTaskIntroView() { return new MockTrialActivityIntroView(); }
        protected override ITaskViewElements UseTaskIntroViewElements() { return _viewElements.introViewElements; }
    }
}
