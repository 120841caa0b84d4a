/*
 * Fills the base builder's three hooks for the practice block with a DmccStroopPracticeTask, the
 * "practice" dataset and the "practice" tutorial config.
 */
using CoreTP;
using JALVOTIA.Core;
using TaskPattern;

namespace NewDmccStroop
{
    /// <summary>
    /// The practice block over the "practice" dataset.
    /// </summary>
    public class DmccStroopPracticeTaskBuilder : DmccStroopBaseTaskBuilder
    {
        protected override GeneralTask UseTask()
        {
            return new DmccStroopPracticeTask();
        }

        protected override DmccStroopDataset UseDataset(DmccStroopDataSource dataSource)
        {
            // CreateDataSets always adds this key, so this lookup finds it and does not log an
            // error.
            return dataSource.DatasetWithKey("practice");
        }

        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return TutorialConfig("practice");
        }
    }
}
