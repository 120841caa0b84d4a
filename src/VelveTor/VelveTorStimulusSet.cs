/*
 * A Unity asset, creatable from the asset menu, that stores colours by name under a set key.
 * GetNamedColor returns the colour stored under a name by indexing that map.
 */
using System;
using UnityEngine;
using Newtonsoft.Json;

namespace VelveTor
{
    [CreateAssetMenu(fileName = "VelveTor", menuName = "Assessment Assets/MURI/VelveTor Stimulus Set", order = 1)]
    public class VelveTorStimulusSet : ScriptableObject
    {
        public string key;

        [Serializable]
        public class KeyedColors : KDictionary<string, Color> { }

        [KDictionary.SplitAttribute(30,70)]
        public KeyedColors colors;

        public Color GetNamedColor(string name)
        {
            return colors[name];
        }
    }
}
