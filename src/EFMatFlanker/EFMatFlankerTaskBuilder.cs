/*
 * Two builders remove the task intro from the practice-only and remedial-only flows. Each one
 * inherits everything from its base builder and overrides only the four intro hooks: activity,
 * activity config, view and view elements. Every override returns null where the base builder
 * would supply that intro piece, so only the intro changes for these task variants.
 */
using CoreSequence;
using EFMatCongruency;
using EFMat;
using RunningTaskPipeline;
using SequenceGeneratorAlgorithm;
using TaskPattern;

namespace EFMatFlanker
{
    /// <summary>
    /// Derives from the practice builder and only nulls out the intro activity, config, view and
    /// view elements.
    /// </summary>
    public class EFMatFlankerPracticeOnlyTaskBuilder : EFMatFlankerPracticeTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro()
        {
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }

        protected override ITaskView UseTaskIntroView()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }
    }

    /// <summary>
    /// The same null intro overrides as the practice-only builder, applied on top of the remedial
    /// builder.
    /// </summary>
    public class EFMatFlankerRemedialOnlyTaskBuilder : EFMatFlankerRemedialTaskBuilder
    {
        protected override ITaskActivity UseTaskIntro()
        {
            return null;
        }

        protected override ITaskActivityConfig UseTaskIntroConfig()
        {
            return null;
        }

        protected override ITaskView UseTaskIntroView()
        {
            return null;
        }

        protected override ITaskViewElements UseTaskIntroViewElements()
        {
            return null;
        }
    }
}
