/*
 * Color table asset for Stroop stimuli, created from the Unity asset menu. GetStimulusColor looks
 * up a color by its string key in stimulusColors.
 */
using System;
using UnityEngine;

namespace NewDmccStroop
{
    [CreateAssetMenu(fileName = "DmccStroop", menuName = "Assessment Assets/NewJalvotia/DmccStroop Stimulus Set", order = 1)]
    public class DmccStroopStimulusSet : ScriptableObject
    {
        [Serializable]
        public class KeyedColors : KDictionary<string, Color> { }

        public string key;

        [KDictionary.Split(30, 70)]
        public KeyedColors stimulusColors;

        public Color GetStimulusColor(string key)
        {
            return stimulusColors[key];
        }
    }
}
