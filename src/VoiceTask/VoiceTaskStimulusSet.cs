/*
 * Creates a fixed list holding -1, 0 and 1 when constructed and keeps it in a private field next
 * to a DefaultVoice constant of 0.
 */
using System.Collections.Generic;
using Stimuli.BKBSentences;

namespace VoiceTask
{
    public class VoiceTaskStimulusSet
    {
        private List<int> Voices;
        private const int DefaultVoice = 0;

        public VoiceTaskStimulusSet()
        {
            Voices = CreateBKBs();
        }

        private List<int> CreateBKBs()
        {
            return new List<int>
            {
                -1, 0, 1
            };
        }
    }
}
