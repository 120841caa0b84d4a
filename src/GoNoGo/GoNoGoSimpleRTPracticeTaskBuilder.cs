/*
 * Reuses the simple RT build steps, but creates a practice task and draws its trials from the
 * "simple_rt_practice" dataset, the key the data source fills when practice is enabled.
 */
namespace GoNoGo
{
    using TaskPattern;

    public class GoNoGoSimpleRTPracticeTaskBuilder : GoNoGoSimpleRTTaskBuilder
    {
        protected override GeneralTask UseTask() => new GoNoGoSimpleRTPracticeTask();

        protected override GoNoGoSimpleRTTaskDataset UseDataset(GoNoGoSimpleRTTaskDataSource dataSource) =>
            dataSource.DatasetWithKey("simple_rt_practice");
    }
}
