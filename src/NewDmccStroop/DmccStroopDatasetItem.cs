using System.Collections.Generic;
using UnityEngine;

namespace NewDmccStroop
{
    /// <summary>
    /// One trial as the dataset loaders read it: its meta fields, the stimulus elements shown in
    /// order and the response elements offered. ColorDict and KeyDict are the script's colour and
    /// key tables, shared by every item of one script.
    /// </summary>
    public class DmccStroopDatasetItem
    {
        public string condition;
        public int trialN;
        public string trialType;
        public string trialSwitch;
        public string stimLabel;
        public string stimColor;
        public string correctColor;

        /// <summary>Seconds; the script's "second" timing delay.</summary>
        public float stimulusDuration;
        public float iti;
        public float blankDuration;

        public string BackgroundColor;
        public bool ShowBackground;

        public List<DmccStroopDataSetStimulusItem> Stimulus;
        public List<DmccStroopDataSetResponseItem> Responses;
        public Dictionary<string, Color> ColorDict;
        public Dictionary<string, KeyCode> KeyDict;

        // Read by KADmccStroopDatasetConfigLoader
        public List<DisplayElement> stimulusElements;
        public StimulusFlankers Flankers;
    }

    /// <summary>
    /// One stimulus element. Color and Background are colour names; OptTiming is the resolved
    /// timing named by Timing, or null.
    /// </summary>
    public class DmccStroopDataSetStimulusItem
    {
        public string Type;
        public string Label;
        public string Color;
        public string Background;
        public string Timing;
        public ElementTiming OptTiming;
        public List<Flanker> Before;
        public List<Flanker> After;
    }

    /// <summary>
    /// A flanker patch beside a stimulus. OptTiming keeps the timing's name.
    /// </summary>
    public class Flanker
    {
        public string Type;
        public string Label;
        public string Color;
        public string Background;
        public string OptTiming;
    }

    /// <summary>
    /// One answer: its value (a colour name), the key that gives it and the button element shown
    /// for it. A response without an element expects a spoken answer.
    /// </summary>
    public class DmccStroopDataSetResponseItem
    {
        public string Value;
        public string State;
        public string OptKbKey;
        public KeyCode Key;
        public ResponseElement Element;
    }

    public class ResponseElement
    {
        public string Type;
        public string Label;
        public string Color;
        public string Background;
    }

    /// <summary>
    /// Delay and duration of an element, in seconds.
    /// </summary>
    public class ElementTiming
    {
        public float delay;
        public float duration;
    }

    /// <summary>
    /// A display element with its colours already resolved.
    /// </summary>
    public class DisplayElement
    {
        public string Type;
        public string Label;
        public ElementTiming Timing;
        public Color Color;
        public Color Background;
    }

    public class StimulusFlankers
    {
        public List<DisplayElement> Before;
        public List<DisplayElement> After;
    }

    public class ResponseItem
    {
        public string Value;
        public string State;
        public ResponseKey responseKey;
        public DisplayElement Element;
    }

    public class ResponseKey
    {
        public KeyCode Key;
        public string Label;
    }

    /// <summary>
    /// A loader whose parse leaves its trials in Items.
    /// </summary>
    public interface IDmccStroopDatasetConfigLoader
    {
        List<DmccStroopDatasetItem> Items { get; set; }
    }
}
