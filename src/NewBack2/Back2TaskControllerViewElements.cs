using JALVOTIA;
using JALVOTIA.Core;

namespace NewBack2
{
    /// <summary>
    /// The Back2 scene's assets: the bundled item lists and the stimulus set.
    /// </summary>
    public class Back2TaskControllerViewElements : CoreTaskControllerViewElements
    {
        public DatasetSourceAssetSet datasetSourceAssetSet;
        public Back2StimulusSet stimulusSet;
    }
}
