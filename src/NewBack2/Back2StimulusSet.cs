/*
 * Asset created from the editor menu that maps string keys to response types, cue colors and probe
 * sprites. Each response type pairs a label with a key code stored as an int. The three getters
 * look a key up directly in the matching dictionary and return the entry, or for response types
 * only its label.
 */
using UnityEngine;

namespace NewBack2
{
    [CreateAssetMenu(fileName = "Back2", menuName = "Assessment Assets/NewMuri/Back 2 Stimulus Set", order = 1)]
    public class Back2StimulusSet : ScriptableObject
    {
        [System.Serializable]
        public class KeyedResponseTypes : KDictionary<string, KeyedResponse> { }

        [System.Serializable]
        public class KeyedResponse
        {
            public string label;
            public int keyCode;
        }

        [System.Serializable]
        public class KeyedColors : KDictionary<string, Color> { }

        [System.Serializable]
        public class KeyedProbes : KDictionary<string, Sprite> { }

        public string key;

        [KDictionary.Split(30f, 70f)]
        public KeyedResponseTypes responseTypes;

        [KDictionary.Split(30f, 70f)]
        public KeyedColors cueColors;

        [KDictionary.Split(30f, 70f)]
        public KeyedProbes probes;

        /// <summary>
        /// Only the label is returned; the stored keyCode is not read here.
        /// </summary>
        public string GetRespTypeLabel(string typeKey)
        {
            return responseTypes[typeKey].label;
        }

        public Color GetCueColor(string name)
        {
            return cueColors[name];
        }

        public Sprite GetProbe(string key)
        {
            return probes[key];
        }
    }
}
