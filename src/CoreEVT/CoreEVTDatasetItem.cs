/*
 * One generated trial: a stimulus, its response choices and the expected answer.
 */
using UnityEngine;

namespace CoreEVT
{
    public class CoreEVTDatasetItem
    {
        public CoreEVTStimuliConfig stimulus;
        public CoreEVTChoiceConfig[] choices;
        public string correctResponse;
    }
}
