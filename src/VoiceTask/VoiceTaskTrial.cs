/*
 * Mutable trial state that VoiceTask.NextTrial refills from each dataset item, and that turns a
 * response into a VoiceTaskTrialOutput.
 */
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;
using TaskPattern.RoundComponents;

namespace VoiceTask
{
    public class VoiceTaskTrial : GeneralTaskTrial
    {
        public int TrialNumber { get; set; }

        public int StreakNumber { get; set; }

        public int correctAnswer { get; set; }

        public string SentenceId { get; set; }
        public int WordIndex { get; set; }
        public string Target { get; set; }

        public string[] Foils { get; set; }

        public string[] OptionsShown { get; set; }


        /// <summary>
        /// Casts the response to GeneralTaskResponseOutput and copies in the selected value, the
        /// start and end times and this trial's item fields, so the output reflects those fields as
        /// they stand when it is built.
        /// </summary>
        protected override ITaskTrialOutput ConstructTrialOutput(ITaskResponseOutput responseOutput)
        {
            GeneralTaskResponseOutput castedResponseOutput
               = GtpHelper.CastToConcreteType<GeneralTaskResponseOutput>(responseOutput);

            return new VoiceTaskTrialOutput(correctAnswer, castedResponseOutput.SelectedInt,
               castedResponseOutput.startTimeEpoch, castedResponseOutput.endTimeEpoch,
               castedResponseOutput, SentenceId, WordIndex, Target, Foils, OptionsShown);
        }
    }
}
