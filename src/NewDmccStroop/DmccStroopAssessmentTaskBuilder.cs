using CoreTP;
using JALVOTIA.Core;

namespace NewDmccStroop
{
    /// <summary>
    /// The assessment block over the dataset named by datasetId.
    /// </summary>
    public class DmccStroopAssessmentTaskBuilder : DmccStroopBaseTaskBuilder
    {
        protected override ICoreTaskTrosConfig UseCoreTaskTrosConfig()
        {
            return TutorialConfig("task");
        }
    }
}
