/*
 * Runs the assessment setup on the default dataset with a DalbeViaTaskOnlyTask, used when the task
 * config's taskOnly flag is set.
 */
using JALVOTIA.Core;
using TaskPattern;

namespace NewDalbeVia
{
    public class DalbeViaTaskOnlyTaskBuilder : DalbeViaAssessmentTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new DalbeViaTaskOnlyTask();
        }

        protected override DalbeViaDataset UseDataset(DalbeViaDataSource dataSource)
        {
            return dataSource.DatasetWithKey("default");
        }
    }
}
