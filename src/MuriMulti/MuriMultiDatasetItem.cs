/*
 * Plain data for one parsed trial, with its stimulus and response items and the timing pair both
 * use. MuriMultiItemConfigurator resolves the item names to sprites, and the correct index is what
 * MuriMultiTrialEvaluator compares with the selected index.
 */
using UnityEngine;
using System.Collections.Generic;
using LightJson;

namespace NewMuriMulti
{
    public class MuriMultiDatasetItem
    {
        public float itiDuration;
        public string stimA;
        public string stimB;
        public string probe;
        public List<MuriMultiStimulusItem> stimulusItems;
        public List<MurMultiResponseItem> responseItems;

        /// <summary>
        /// The same dictionary instance for every item from one loader.
        /// </summary>
        public Dictionary<string, UnityEngine.Color> colorDictionary;

        /// <summary>
        /// Index of the correct response, read from correctResponse in the trial JSON.
        /// </summary>
        public int correct;
    }
    public class MuriMultiStimulusItem
    {
        public string slotName;
        public string shapeName;
        public string colorName;
        public string orientationName;
        public string edgeName;
        public string label;
        public string topLabel;
        public string bottomLabel;
        public string bottomLabelColor;
        public ElementTiming fixationTiming;
    }
    public class MurMultiResponseItem
    {
        public string state;
        public string imageName;
        public string label;
        public ElementTiming timing;
        public string position;
    }
    /// <summary>
    /// A missing timing key yields float.MaxValue for both values.
    /// </summary>
    public class ElementTiming
    {
        public float delay;
        public float duration;
    }
}
