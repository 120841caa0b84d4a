/*
 * Response view settings for one trial: timing, the index of the correct response and the response
 * items. ForagingGameManager draws one line per item, in order.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace ForagingTask
{
    public class ForagingTaskResponseViewConfig : TaskResponseViewConfig
    {
        public ForagingTaskTimingConfig timingConfig;
        public int correctIndex;
        public ForagingItem[] responses;

        public ForagingTaskResponseViewConfig(ForagingTaskTimingConfig timingConfig, int correctIndex, ForagingItem[] responses)
        {
            this.timingConfig = timingConfig;
            this.correctIndex = correctIndex;
            this.responses = responses;
        }
    }
}
