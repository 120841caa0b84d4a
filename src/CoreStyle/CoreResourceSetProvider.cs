/*
 * An asset that maps string ids to resource sets; GetResourceSet returns the set stored under an
 * id, or null when the id is absent.
 */
using UnityEngine;

namespace CoreStyle
{
    [CreateAssetMenu(fileName = "ResourceSetProvider", menuName = "Style Assets/Resource/Resource Set Provider", order = 1)]
    public class CoreResourceSetProvider : ScriptableObject
    {
        [System.Serializable]
        public class KeyedCoreResourceSet : KDictionary<string, CoreResourceSet> { }

        [KDictionary.Split(30, 70)]
        public KeyedCoreResourceSet resourceSets;

        public CoreResourceSet GetResourceSet(string id)
        {
            if (resourceSets.TryGetValue(id, out CoreResourceSet resourceSet))
                return resourceSet;

            return null;
        }
    }
}
