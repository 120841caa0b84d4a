/*
 * Snapshot of one trial's response: the expected answer, the selected value, the presentation and
 * end times, the item's sentence, word index, target and foils, and the options shown. The
 * response output is kept in the inherited responseOutput field.
 */
using TaskPattern;
using UnityEngine;

namespace VoiceTask
{
    /* When a user sees a stimulus, they either get it right or wrong. */
    public class VoiceTaskTrialOutput : GeneralTaskTrialOutput
    {
        public int correctAnswer { get; private set; }
        /// <summary>
        /// Holds SelectedInt as received, with no timeout mapping; the -2 to -1 replacement is done
        /// only for the trial result in VoiceTask.EvaluateTrial.
        /// </summary>
        public int ResponseValue { get; private set; }

        public double TimeOfPresentation { get; private set; }
        public double EndTime { get; private set; }
        public string SentenceId { get; private set; }
        public int WordIndex { get; private set; }
        public string Target { get; private set; }

        public string[] Foils { get; private set; }
        public string[] OptionsShown { get; private set; }

        public VoiceTaskTrialOutput(int correctAnswer, int responseValue, double timeOfPresentation, double endTime, 
            GeneralTaskResponseOutput responseOutput, string sentenceId, int wordIndex,string target, string[] foils, string[] optionsShown)
        {
            this.correctAnswer = correctAnswer;
            ResponseValue = responseValue;
            TimeOfPresentation = timeOfPresentation;
            EndTime = endTime;
            this.responseOutput = responseOutput;
            this.SentenceId = sentenceId;
            this.WordIndex = wordIndex;
            this.Target = target;
            // The arrays are stored by reference, as passed in.
            this.Foils= foils;
            this.OptionsShown= optionsShown;
        }
    }
}
