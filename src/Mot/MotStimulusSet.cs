using InfantMonitorDataModel;
using UnityEngine;
using System.Collections.Generic;
using RALNOFEN.Localization;
using UnityEngine.Serialization;

namespace Mot
{
    [CreateAssetMenu(fileName = "MOT", menuName = "Assessment Assets/MOT/MOT Stimulus Set", order = 1)]
    public class MotStimulusSet : ScriptableObject
    {
        public string key;
        public List<string> strings;
        
        /// <summary>
        /// Returns the string for the given index. Returns null if index is out-of-bounds.
        /// </summary>
        public string GetString(int index)
        {
            if (strings == null) return null;
            if (index >= strings.Count || index < 0) return null;
            return strings[index];
        }
    }
}
