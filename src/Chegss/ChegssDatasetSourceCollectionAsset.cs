/*
 * Editor asset that maps string keys to ChegssDatasetSourceAsset instances, so a dataset can be
 * chosen by name through GetAsset.
 */
using TaskPattern;
using UnityEngine;
using Core;
using KDictionary;

namespace Chegss
{

    [CreateAssetMenu(fileName = "DatasetSourceCollectionAsset", menuName = "Assessment Assets/NewMuri/Chegss/Dataset Source Collection Asset", order = 1)]
    public class ChegssDatasetSourceCollectionAsset : ScriptableObject
    {
        /// <summary>
        /// This concrete non-generic subclass lets Unity serialize the dictionary field.
        /// </summary>
        [System.Serializable]
        public class KeyedDatasetSourceAssets : KDictionary<string, ChegssDatasetSourceAsset> { }

        [Split(30, 70)]
        public KeyedDatasetSourceAssets datasetSourceAssets;

        public ChegssDatasetSourceAsset GetAsset(string key)
        {
            return this.datasetSourceAssets[key];
        }
    }
}
