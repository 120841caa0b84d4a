/*
 * Supplies the parts an EFMatTaskBuilder assembles for the core tutorial: a CoreTutorialTask plus
 * task, stimulus and response views. Trial, responder, responder config, item configurator, its
 * config and all view elements are null. A null trial fits CoreTutorialTask, whose NextTrial
 * always returns null. _taskConfig and _viewElements cast the builder's inputs and yield null for
 * other types, so subclasses relying on them need the tutorial config and elements.
 */
using EFMat;
using JALVOTIA.Core;
using TaskPattern;

namespace CoreTutorial
{
    public class CoreTutorialBaseTaskBuilder : EFMatTaskBuilder
    {
        protected CoreTutorialTaskConfig _taskConfig { get { return TaskConfig as CoreTutorialTaskConfig; } }
        protected CoreTutorialTaskControllerViewElements _viewElements { get { return ViewElements as CoreTutorialTaskControllerViewElements; } }

        protected override GeneralTaskBuilder BaseBuilder()
        {
            return base.BaseBuilder();
        }

        protected override GeneralTask UseTask()
        {
            return new CoreTutorialTask();
        }

        protected override GeneralTaskView UseTaskView()
        {
            return new CoreTutorialTaskView();
        }

        /// <summary>
        /// includeProgess is ignored here; every call returns a fresh CoreTutorialTaskViewConfig.
        /// </summary>
        protected virtual ITaskViewConfig UseTaskViewConfig(bool includeProgess = false)
        {
            return new CoreTutorialTaskViewConfig();
        }

        /// <summary>
        /// Null in the base; CoreTutorialAssessmentTaskBuilder overrides this with the controller's
        /// taskViewElements.
        /// </summary>
        protected override ITaskViewElements UseTaskViewElements()
        {
            return null;
        }

        /// <summary>
        /// No trial object is built, because CoreTutorialTask never asks for a next trial.
        /// </summary>
        protected override GeneralTaskTrial UseTrial()
        {
            return null;
        }

        protected override GeneralTaskView UseStimulusView()
        {
            return new CoreTutorialStimulusView();
        }

        protected override ITaskViewElements UseStimulusViewElements()
        {
            return null;
        }

        /// <summary>
        /// No responder or responder config, since the tutorial task collects no trial responses.
        /// </summary>
        protected override GeneralTaskResponder UseResponder()
        {
            return null;
        }

        protected override GeneralTaskResponseView UseResponseView()
        {
            return new CoreTutorialResponseView();
        }

        protected override GeneralTaskResponderConfig UseResponderConfig(ITaskTimingConfig timingConfig = null)
        {
            return null;
        }

        protected override ITaskViewElements UseResponseViewElements()
        {
            return null;
        }

        /// <summary>
        /// Without an item configurator there are no items to configure per trial.
        /// </summary>
        protected override ITaskItemConfigurator UseItemConfigurator()
        {
            return null;
        }

        protected override ITaskItemConfiguratorConfig UseTaskItemConfiguratorConfig()
        {
            return null;
        }
    }
}
