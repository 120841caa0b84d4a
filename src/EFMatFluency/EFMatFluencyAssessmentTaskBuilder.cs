/*
 * Configures the assessment stage on top of the shared fluency builder. BaseBuilder attaches the
 * task config, loads the "assessment" dataset into it, and sizes both the item configurator config
 * and the simple sequence algorithm config from that dataset. The intro is a mock-trial intro
 * activity with waitForClickToBegin off and no autoplay delay, using the controller's intro and
 * mock-trial view elements. The task view takes showTimer from the task config and the timer from
 * the timing config.
 */
using Stimuli;
using TaskPattern;
using UnityEngine;
using CircularQueue;
using CoreSequence;
using EFMat;

namespace EFMatFluency
{
    public class EFMatFluencyAssessmentTaskBuilder : EFMatFluencyBaseTaskBuilder
    {

        // Override to configure Task Construction
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var builder = base.BaseBuilder();
            // The data source is stored on the config first because UseDataset reads it back from
            // there on the next line.
            _taskConfig.dataSource = _dataSource;
            _taskConfig.dataset = UseDataset(_taskConfig.dataSource);
            builder.SetTaskConfig(_taskConfig);

            // An empty key; the base ItemConfiguratorWithKey ignores its argument anyway.
            var key = "";
            builder.SetItemConfigurator(ItemConfiguratorWithKey(key));
            builder.SetItemConfiguratorConfig(ItemConfiguratorConfig(_taskConfig.dataset));

            // SetAlgorithmConfig
            int stimsCount = _taskConfig.dataset.Count;
            // The count follows whichever dataset UseDataset chose, so subclasses that override
            // UseDataset, such as the new tutorial builder, change it too.
            builder.SetAlgorithmConfig(UseSimpleSequenceAlgorithmConfig(stimsCount));

            return builder;
        }

        protected override EFMatFluencyDataset UseDataset(EFMatFluencyDataSource dataSource)
        {
            return dataSource.DatasetWithKey("assessment");
        }

        // Override to configure Task Construction
        protected override ITaskViewElements UseTaskViewElements()
        {
            return _viewElements.taskViewElements;
        }

        // Override to configure Task Construction
        protected override EFMatFluencyTaskViewConfig UseTaskViewConfig()
        {
            // The base builder always sets showTimer to true; here it follows the task config.
            return new EFMatFluencyTaskViewConfig
            {
                showTimer = _taskConfig.showTimer,
                assessmentTimer = _timingConfig.assessmentTimer
            };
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
            return new MockTrialActivityIntroConfig
            {
                infoViewConfig = new EFMatInfoViewConfig {
                    title = "Great, now you get to do the real thing!",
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
