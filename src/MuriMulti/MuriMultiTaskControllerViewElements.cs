/*
 * Scene references for this task: a container transform, a list of stimulus sets, and the
 * datasetSourceAssetSet that MuriMultiTasksProvider passes to the data source to load the trial
 * JSON.
 */
using UnityEngine;
using FeedbackType = HORIZON.HFeedbackController.FeedbackType;
using Tobii.Research.Unity;
using uTTL = EFMT.TTLManager.SystemTTL;
using System.Collections.Generic;
using uTTLType = EFMT.TTLManager.SystemTTL.TTLType;
using JALVOTIA.Core;
using RALNOFEN.MuriCore;
using RALNOFEN.MuriCore.Tasks;
using NewMuriHub;

namespace NewMuriMulti
{
    public class MuriMultiTaskControllerViewElements : JALVOTIA.Core.CoreTaskControllerViewElements
    {
        public Transform container;
        public List<MuriMultiStimulusSet> stimulusSets;
        public JALVOTIA.DatasetSourceAssetSet datasetSourceAssetSet;
    }
}
