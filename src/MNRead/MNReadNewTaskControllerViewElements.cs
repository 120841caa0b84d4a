/*
 * Scene references for the MNRead controller: a container transform, the available stimulus sets
 * and a dataset source asset set, on top of the core controller view elements.
 */
using System.Collections.Generic;
using RALNOFEN.Audio;
using NewMuri;
using JALVOTIA;
using JALVOTIA.Core;
using UnityEngine;

namespace MNRead
{
    public class MNReadNewTaskControllerViewElements : CoreTaskControllerViewElements, TaskPattern.ITaskViewElements
    {
        public Transform container;
        public List<MNReadStimulusSet> stimulusSets;
        public DatasetSourceAssetSet datasetSourceAssetSet;
    }
}
