/*
 * Builds the tutorial assessment task. The base builder is extended with the task config and a
 * task view config, and the controller's task view elements are reused. The builder also supplies
 * a CoreTutorialTros and fills its config from the task config and the tutorial root. All other
 * parts come from CoreTutorialBaseTaskBuilder, where trial, responder and item configurator are
 * null.
 */
using CoreTP;
using TaskPattern;

namespace CoreTutorial
{
    public class CoreTutorialAssessmentTaskBuilder : CoreTutorialBaseTaskBuilder
    {
        protected override GeneralTaskBuilder BaseBuilder()
        {
            var baseBuilder = base.BaseBuilder();

            baseBuilder.SetTaskConfig(_taskConfig);
            // The true argument has no effect with the base UseTaskViewConfig, which returns a new
            // CoreTutorialTaskViewConfig either way.
            baseBuilder.SetTaskViewConfig(UseTaskViewConfig(true));

            return baseBuilder;
        }

        protected override ITaskViewElements UseTaskViewElements()
        {
            // Overrides the base null so the assessment task view gets the controller's
            // taskViewElements.
            return _viewElements.taskViewElements;
        }

        protected override ICoreTaskTros UseCoreTaskTros()
        {
            return new CoreTutorialTros();
        }

        /// <summary>
        /// tutorialRoot comes from the scene view elements and every other value from the task
        /// config. tutorialKeys is fixed to three entries here.
        /// </summary>
        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return new CoreTutorialTroConfig
            {
                showIncorrectAnswers = _taskConfig.showIncorrectAnswers,
                resourceSetId = _taskConfig.resourceSetId,
                imageSetProviderId = _taskConfig.imageSetProviderId,

                troImageOverride = _taskConfig.troImageOverride,
                imageFitterOptions = _taskConfig.imageFitterOptions,


                tutorialID = _taskConfig.tutorialID,
                tutorialRoot = _viewElements.tutorialRoot,
                sharedImageData = _taskConfig.sharedImageData,
                sharedImagesBundle = _taskConfig.sharedImagesBundle,


                tutorialKeys = new string[] {
                    "a",
                    "b",
                    "c"
                }
            };
        }
    }
}
