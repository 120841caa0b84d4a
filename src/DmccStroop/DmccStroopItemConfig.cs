using UnityEngine;
using System.Collections.Generic;

namespace DmccStroop
{

    /// <summary>
    /// Presentation settings for one trial. The configurator fills one instance for the stimulus
    /// side and one for the response side.
    /// </summary>
    public class DmccStroopItemConfig
    {
        public string stimLabel;                // the presented stimLabel (e.g., in Stroop, the meaning of a word) - to be used as stimulus representative key
        public Color stimColor;                 // the actual presented stimColor of the stimulus - to be used as stimulus representative
        public DmccStroopTimingConfig timingConfig;

        public Color BackgroundColor;           // background color for the stim/response area
        public bool ShowBackground;             // sometimes the background isn't drawn at all (e.g., when using it for a fixation signal)

        public List<DmccStroopDataSetResponseItem> ResponseValues;
        /// <summary>
        /// There is no entry for responses without an element, so these indices can fall behind
        /// ResponseValues.
        /// </summary>
        public List<Color> ButtonBackgroundColors;

        public List<DmccStroopDataSetStimulusItem> StimulusValues;
        /// <summary>
        /// These stay index-aligned with StimulusValues: "na" entries get a placeholder colour.
        /// </summary>
        public List<Color> StimulusBackgroundColors;
        public List<Color> StimulusLabelColor;

        public bool ExpectsAudioResponse;
        public DmccStroopDatasetItem DatasetItem;
    }
}
