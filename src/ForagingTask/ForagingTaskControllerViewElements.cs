/*
 * Scene references for the foraging task; the nested task view elements supply the stimulus and
 * response views to the task builder.
 */
using JALVOTIA;
using UnityEngine;
using MoreMountains.Tools;
using NewMuri;
using TMPro;
using TaskPattern;

namespace ForagingTask
{
    public class ForagingTaskControllerViewElements : GeneralTaskControllerViewElements, ITaskViewElements
    {
        /// <summary>
        /// Applies SerializeField to the property's backing field, so Unity can set it in the
        /// inspector while the setter stays private.
        /// </summary>
        [field: SerializeField]
        public ForagingTaskViewElements TaskViewElements { get; private set; }
        
        public Transform container;
        public DatasetSourceAssetSet datasetSourceAssetSet;

        private void Awake()
        {
        }
    }
}
