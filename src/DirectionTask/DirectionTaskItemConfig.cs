/*
 * Stimulus for one trial: its direction plus either an audio stream or an image. The item
 * configurator fills one of the two and leaves the other null.
 */
using RALNOFEN.Audio;
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskItemConfig
    {
        public DirectionTaskDataset.Input.StimulusDirection StimDirection { get; private set; }
        public IBGCStream AudioStimulus { get; private set; }
        public Texture2D ImageStimulus { get; private set; }

        public DirectionTaskItemConfig(DirectionTaskDataset.Input.StimulusDirection stimDirection, IBGCStream audioStimulus, Texture2D imageStimulus)
        {
            StimDirection = stimDirection;
            AudioStimulus = audioStimulus;
            ImageStimulus = imageStimulus;
        }

        /// <summary>
        /// Audio-only shortcut that leaves ImageStimulus null.
        /// </summary>
        public DirectionTaskItemConfig(DirectionTaskDataset.Input.StimulusDirection stimDirection, IBGCStream audioStimulus)
            : this(stimDirection, audioStimulus, null)
        {
        }
    }
}
