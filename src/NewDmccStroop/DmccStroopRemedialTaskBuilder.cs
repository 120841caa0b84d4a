using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// The remedial block over the "remedial" dataset, run only after a failed practice.
    /// </summary>
    public class DmccStroopRemedialTaskBuilder : DmccStroopBaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new DmccStroopRemedialTask();
        }

        protected override DmccStroopDataset UseDataset(DmccStroopDataSource dataSource)
        {
            return dataSource.DatasetWithKey("remedial");
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return TutorialConfig("remedial");
        }
    }
}
