/*
 * Adds the collection of dataset source assets to the controller's view elements, so it can be set
 * in the Inspector.
 */
using JALVOTIA.Core;
using UnityEngine;

namespace CoreEVT
{
    public class CoreEVTTaskControllerViewElements : CoreTaskControllerViewElements
    {
        [SerializeField] public CoreEVTDatasetSourceCollectionAsset datasetSourceCollectionAsset;
    }
}
