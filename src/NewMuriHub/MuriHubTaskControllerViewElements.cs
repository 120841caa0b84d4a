using JALVOTIA;
using JALVOTIA.Core;

namespace NewMuriHub {
    /// <summary>
    /// The hub's screen; datasetSourceAssetSet holds the JSON of its parts.
    /// </summary>
    public class MuriHubTaskControllerViewElements : CoreTaskControllerViewElements {
        public DatasetSourceAssetSet datasetSourceAssetSet;
    }
}
