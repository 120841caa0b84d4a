/*
 * Holds the rendered audio stream that a foraging trial plays as its stimulus.
 */
using RALNOFEN.Audio;
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskItemConfig
    {
        public IBGCStream AudioStimulus { get; private set; }

        public ForagingTaskItemConfig(IBGCStream audioStimulus)
        {
            AudioStimulus = audioStimulus;
        }
    }
}
