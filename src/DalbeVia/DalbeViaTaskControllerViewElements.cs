/*
 * Scene references: stimulusSets, whose first entry the assessment builder uses, and the asset set
 * from which trial JSON is loaded.
 */
using UnityEngine;
using JALVOTIA.Core;
using System.Collections.Generic;
using JALVOTIA;

namespace NewDalbeVia{
    public class DalbeViaTaskControllerViewElements : CoreTaskControllerViewElements{
        public Transform container;
        public List<DalbeViaStimulusSet> stimulusSets;

        public DatasetSourceAssetSet datasetSourceAssetSet;
    }
}
