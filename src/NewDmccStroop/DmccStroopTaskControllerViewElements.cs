using JALVOTIA;
using JALVOTIA.Core;

namespace NewDmccStroop
{
    /// <summary>
    /// The Stroop scene's assets: the bundled trial scripts and the stimulus colour set.
    /// </summary>
    public class DmccStroopTaskControllerViewElements : CoreTaskControllerViewElements
    {
        public DatasetSourceAssetSet datasetSourceAssetSet;
        public DmccStroopStimulusSet stimulusSet;
    }
}
