/*
 * Assessment builder variant that creates the task-only task and draws from the "default" dataset.
 */
using TaskPattern;

namespace CoreEVT
{
    public class CoreEVTTaskOnlyTaskBuilder : CoreEVTAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask() => new CoreEVTTaskOnlyTask();

        protected override CoreEVTDataset UseDataset(CoreEVTDataSource dataSource) => 
            dataSource.DatasetWithKey("default");
    }
}
