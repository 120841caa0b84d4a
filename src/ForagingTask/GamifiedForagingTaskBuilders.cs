/*
 * Plugs gamified views into the foraging task. The builder swaps in the gamified stimulus adapter
 * and a response-view adapter, and the task set adds one assessment task built with that builder.
 */
using EFMat;
using JetBrains.Annotations;
using TaskPattern;

namespace ForagingTask
{
    [UsedImplicitly]
    public class GamifiedForagingTaskBaseTaskBuilder : ForagingTaskBaseTaskBuilder
    {
        protected override GeneralTaskView UseStimulusView()
        {
            return new GamifiedForagingTaskStimulusAdapter();
        }
        
        protected override GeneralTaskResponseView UseResponseView()
        {
            return new TaskResponseViewAdapter();
        }
    }
    
    public class GamifiedForagingTaskTasks : ForagingTaskTasks
    {
        protected override void CreateAssessmentTask()
        {
            // The builder gets a ShallowClone of the task config, while BuilderConfig is read from
            // the uncloned config.
            Tasks.Add(new GamifiedForagingTaskBaseTaskBuilder
            {
                DataSource = DataSource,
                TaskConfig = this._TaskConfig.ShallowClone(),
                ViewElements = ViewElements,
                BuilderConfig = _TaskConfig.BuilderConfig
            }.BuildTask());
        }
    }
}
