/*
 * Creates the gamified assessment and tutorial tasks. Each gamified builder is given the data
 * source, view elements and builder config, and its built task is added to Tasks.
 */
namespace GoNoGoGamified
{
    using GoNoGo;

    public class GoNoGoGamifiedTaskTasks : GoNoGoTaskTasks
    {
        protected override void CreateAssessmentTask()
        {
            Tasks.Add(
                new GoNoGoGamifiedTaskBuilder
                {
                    DataSource = DataSource,
                    TaskConfig = ShallowCloneConfig(base.GoNoGoTaskConfig),
                    ViewElements = ViewElements,
                    BuilderConfig = GoNoGoTaskConfig.BuilderConfig
                }.BuildTask()
            );
        }

        protected override void CreateTutorialTask()
        {
            Tasks.Add(
                new GoNoGoGamifiedTutorialTaskBuilder
                {
                    DataSource = DataSource,
                    TaskConfig = ShallowCloneConfig(base.GoNoGoTaskConfig),
                    ViewElements = ViewElements,
                    BuilderConfig = GoNoGoTaskConfig.BuilderConfig
                }.BuildTask()
            );
        }
    }
}
