using System.Collections.Generic;
using JALVOTIA;
using JALVOTIA.Core;

namespace NewDmccSternberg
{
  /// <summary>
  /// The Sternberg scene's assets: the bundled trial scripts and the stimulus sets (the first is
  /// used).
  /// </summary>
  public class DmccSternbergTaskControllerViewElements : CoreTaskControllerViewElements
  {
    public DatasetSourceAssetSet datasetSourceAssetSet;
    public List<DmccSternbergStimulusSet> stimulusSets;
  }
}
