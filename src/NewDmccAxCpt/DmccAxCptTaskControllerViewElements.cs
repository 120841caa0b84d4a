using JALVOTIA;
using JALVOTIA.Core;

namespace NewDmccAxCpt {
  /// <summary>
  /// The AX-CPT scene's assets: the bundled trial scripts and the border colour set.
  /// </summary>
  public class DmccAxCptTaskControllerViewElements : CoreTaskControllerViewElements {
    public DatasetSourceAssetSet datasetSourceAssetSet;
    public DmccAxCptStimulusSet stimulusSet;
  }
}
