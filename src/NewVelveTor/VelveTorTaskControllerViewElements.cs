/*
 * Scene references for VelveTor tasks; the tasks provider passes datasetSourceAssetSet into its
 * data source config.
 */
using UnityEngine;
using JALVOTIA.Core;
using System.Collections.Generic;
using JALVOTIA;

namespace NewVelveTor
{
	public class VelveTorTaskControllerViewElements : CoreTaskControllerViewElements
	{
		public Transform container;
		public List<VelveTorStimulusSet> stimulusSets;

		public DatasetSourceAssetSet datasetSourceAssetSet;
	}
}
