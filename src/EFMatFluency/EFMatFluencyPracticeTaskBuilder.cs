/*
 * Configures the practice stage and is the base for the remedial and practice-only builders.
 * BaseBuilder takes the same steps as the assessment builder. It stores the data source in the
 * task config, loads the "practice" dataset into it, and sizes both the item configurator config
 * and the simple sequence algorithm config from that dataset. The practice task uses its own
 * stimulus and response views, and the stimulus view gets the feedback view elements and the task
 * config's feedback settings. The timer is turned off, and the intro is a mock-trial intro
 * activity with waitForClickToBegin off.
 */
using Stimuli;
using TaskPattern;
using UnityEngine;
using CircularQueue;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
    public class EFMatFluencyPracticeTaskBuilder : EFMatFluencyBaseTaskBuilder
    {

        // Override to configure Task Construction
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            // Stored first because UseDataset reads the data source back from the config on the
            // next line.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            builder.SetTaskConfig(_taskConfig);

            var key = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(key));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            // SetAlgorithmConfig
            int stimsCount = _taskConfig.dataset.Count;
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(stimsCount));

            return builder;
        }

        protected override EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("practice");
        }

        protected override GeneralTask UseTask()
        {
            return new EFMatFluencyPracticeTask();
        }

        // Override to configure Task Construction
        protected override EFMatFluencyTaskViewConfig UseTaskViewConfig()
        {
            // No assessmentTimer is set, unlike the base view config, so it holds whatever the
            // config type gives it by default.
            return new EFMatFluencyTaskViewConfig
            {
            // Shared with all subclasses
                showTimer = false
            };
        }

        // Override to configure Task Construction
        protected override GeneralTaskView UseStimulusView()
        {
            // The stimulus view gets practice and general feedback elements plus the config's
            // feedback settings, whereas the base builder's stimulus view gets none of these.
            return new EFMatFluencyPracticeStimulusView{
            // Shared with all subclasses
                practiceFeedbackElements = _viewElements.practiceFeedbackElements,
                feedbackElements = _viewElements.feedbackElements,
                feedbackSettings = _taskConfig.feedbackSettings
            };
        }

        // Override to configure Task Construction
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new EFMatFluencyPracticeResponseView();
        }

        // Override to configure Task Construction
        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
        }

        // Override to configure Task Construction
        protected override ITaskViewElements UseStimulusViewElements()
        {
            return _viewElements.taskViewElements.stimulusViewElements;
        }

        // Override to configure Task Construction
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
            // The remedial builder overrides only this config and the task, while the
            // practice-only builder returns null here.
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig {
                    title = "Ok, now for some practice",
                    body = "Quickly solve problems.",
                    buttonLabel = ""
                },
                waitForClickToBegin = false,
                autoPlayDelay = 0.00f,
                activityControlsUFO = true,
                activityViewElements = _viewElements.mockTrialIntroViewElements,
                mockTrialProvider = new EFMatFluencyMockTrialProvider().SetViewElements(_viewElements.mockTrialViewElements)
            };
        }

        protected override TaskPattern.ITaskView UseTaskIntroView() {
            return new MockTrialActivityIntroView();
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return _viewElements.introViewElements;
        }

    }

}
