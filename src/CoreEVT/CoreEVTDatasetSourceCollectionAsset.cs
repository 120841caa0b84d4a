/*
 * ScriptableObject that maps string keys to dataset source assets through a serializable
 * KDictionary subclass; GetAsset reads the map by key.
 */
using System;
using KDictionary;
using UnityEngine;

namespace CoreEVT
{
    [CreateAssetMenu(fileName = "DatasetSourceCollectionAsset", menuName = "Assessment Assets/NewMuri/Core EVT/Dataset Source Collection Asset", order = 1)]
    public class CoreEVTDatasetSourceCollectionAsset : ScriptableObject
    {
        /// <summary>
        /// Marked Serializable, this closed subclass gives the field below a concrete type for
        /// Unity to serialize.
        /// </summary>
        [Serializable]
        public class KeyedDatasetSourceAssets : KDictionary<string, CoreEVTDatasetSourceAsset>
        {
            
        }
        
        [Split(30, 70)]
        public KeyedDatasetSourceAssets datasetSourceAssets;

        public CoreEVTDatasetSourceAsset GetAsset(string key)
        {
            return datasetSourceAssets[key];
        }
    }
}
