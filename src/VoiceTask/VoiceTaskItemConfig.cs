/*
 * Stimulus of one voice trial: the audio streams to play and the index of the correct choice.
 */
using RALNOFEN.Audio;

namespace VoiceTask
{
    public class VoiceTaskItemConfig
    {
        public IBGCStream[] AudioStimulus { get; private set; }
        public int correctAnswer;

        public VoiceTaskItemConfig(IBGCStream[] audioStimulus, int correctAnswer)
        {
            AudioStimulus = audioStimulus;
            this.correctAnswer = correctAnswer;
        }

    }
}
