/*
 * Asset of sprite lists and strings for one stimulus set, found by key. Sprite getters index their
 * lists directly. The string getter returns null instead of throwing when the list is missing or
 * the index is out of range.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Ufov
{
    /// <summary>
    /// Lets the asset be created from Unity's Assets create menu under the given path.
    /// </summary>
    [CreateAssetMenu(fileName = "UFOV", menuName = "Assessment Assets/UFOV/UFOV Stimulus Set", order = 1)]
    public class UfovStimulusSet : ScriptableObject
    {
        public string key;
        public List<string> strings;
        public List<Sprite> foci;
        public List<Sprite> distractors;
        public List<Sprite> incorrects;
        public List<Sprite> corrects;
        public List<Sprite> targets;
        public List<Sprite> queries;
        public List<Sprite> masks;
        public List<Sprite> fields;
        /// <summary>
        /// These getters read their list without checks, so a missing list or an out-of-range index
        /// throws.
        /// </summary>
        public Sprite GetFocus(int index) {return foci[index];}
        public Sprite GetCorrect(int index) {return corrects[index];}
        public Sprite GetIncorrect(int index) {return incorrects[index];}
        /// <summary>
        /// Reads from the incorrects list.
        /// </summary>
        public Sprite GetResponseRegistered(int index) {return incorrects[index];}
        public Sprite GetTarget(int index) {return targets[index];}
        public Sprite GetDistractor(int index) {return distractors[index];}
        public Sprite GetQuery(int index) {return queries[index];}
        public Sprite GetMask(int index) {return masks[index];}
        public Sprite GetField(int index) {return fields[index];}
        /// <summary>
        /// Example: with three strings, indices 3 and -1 both return null, while index 2 returns
        /// the last one.
        /// </summary>
        public string GetString(int index) {
            if (strings == null){
                return null;
            }

            if (index >= strings.Count || index < 0){
                return null;
            }

            return strings[index];
        }
    }
}
