/*
 * Holds one trial's display settings as filled in by DmccStroopItemConfigurator: labels, colors,
 * backgrounds, timing, response entries and the source trial. StimulusLabelColor and
 * StimulusBackgroundColors get one entry per stimulus item, in the same order as StimulusValues.
 */
using System.Collections.Generic;
using NewMuri;
using TaskPattern;
using TMPro;
using UnityEngine;


namespace NewDmccStroop
{
    public class DmccStroopItemConfig
    {
        public string stimLabel;
        public Color stimColor;
        public DmccStroopTimingConfig timingConfig;
        public Color BackgroundColor;
        public bool ShowBackground;
        public List<DmccStroopDataSetResponseItem> ResponseValues;
        public List<Color> ButtonBackgroundColors;
        public List<DmccStroopDataSetStimulusItem> StimulusValues;
        public List<Color> StimulusBackgroundColors;
        public List<Color> StimulusLabelColor;
        public bool ExpectsAudioResponse;
        public DmccStroopDatasetItem DatasetItem;
    }
}
