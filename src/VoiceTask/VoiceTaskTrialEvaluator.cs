/*
 * Checks a voice answer: both evaluators fail on a timeout and otherwise compare the choice with
 * the item's correctAnswer, e.g. correctAnswer 2 and choice 2 pass.
 */
using TaskPattern;
using UnityEngine;

namespace VoiceTask
{
    public class VoiceTaskStreakEvaluator : ITrialEvaluator
    {
        private readonly VoiceTaskDatasetItem _trial;

        public VoiceTaskStreakEvaluator(VoiceTaskDatasetItem trial)
        {
            _trial = trial;
        }

        public bool Evaluate(DirectionTaskDataset.Input.StimulusDirection selectedVoice, bool timedOut)
        {
            // Here correctAnswer is cast to the direction enum, so the comparison uses its numeric
            // value.
            return !timedOut && selectedVoice == (DirectionTaskDataset.Input.StimulusDirection)_trial.correctAnswer;
        }
    }
    public class VoiceTaskTrialEvaluator : ITrialEvaluator
    {
        private readonly VoiceTaskDatasetItem _trial;

        public VoiceTaskTrialEvaluator(VoiceTaskDatasetItem trial)
        {
            _trial = trial;
        }

        public bool Evaluate(int selectedValue, bool timedOut)
        {
            return !timedOut && selectedValue == _trial.correctAnswer;
        }
    }
}
