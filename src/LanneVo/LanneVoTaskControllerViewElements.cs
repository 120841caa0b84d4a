/*
 * Controller scene references: stimulus sets supplying arrow sprites, and the dataset source
 * assets.
 */
using System.Collections.Generic;
using JALVOTIA;
using JALVOTIA.Core;
using UnityEngine;

namespace NewLanneVo
{
	public class LanneVoTaskControllerViewElements : CoreTaskControllerViewElements
	{
		public List<LanneVoStimulusSet> stimulusSets;

		public DatasetSourceAssetSet datasetSourceAssetSet;
	}
}
