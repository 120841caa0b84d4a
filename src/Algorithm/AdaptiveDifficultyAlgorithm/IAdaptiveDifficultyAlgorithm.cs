using LightJson;
using RALNOFEN.Parameters;
using UnityEngine;

// Interface for the adaptive difficulty algorithm.
//
// Adaptive difficulty algorithms all follow the format:
// 1. Initialize
// 2. Get current difficulty value for use in trial
// 3. After trial result, Submit to algorithm to get new difficulty value: alg.SubmitTrialResult(result)
// 4. Get current difficulty value.
// Repeat 2 - 4 until alg.IsDone == true
namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    [PropertyGroupTitle("Adaptive Difficulty Algorithm", "")]
    public interface IAdaptiveDifficultyAlgorithm : IPropertyGroup
    {
        int Difficulty { get; }
        int MinDifficulty { get; }
        int MaxDifficulty { get; }

        bool IsDone { get; }
        double Threshold { get; }

        enum TrialResult {
            Correct = 0,
            Incorrect,
            Neutral,
            MAX
        };
        /// <summary>
        /// Difficulty and done state are set here, so call it before the first submission.
        /// </summary>
        void Initialize();
        bool SubmitTrialResult(TrialResult result);

        public class AdaptiveDifficultyAlgorithmInput
        {
            public int startingDifficulty { get; set; }
            /// <summary>
            /// Starting difficulty defaults to 0.
            /// </summary>
            public AdaptiveDifficultyAlgorithmInput(int startingDifficultyInput = 0)
            {
                startingDifficulty = startingDifficultyInput;
            }
        }

        void ApplyAlgorithmInput(AdaptiveDifficultyAlgorithmInput algorithmInput);
        /// <summary>
        /// Maps a bool onto Correct or Incorrect, so this overload never reports Neutral.
        /// </summary>
        public bool SubmitTrialResult(bool correct) {
            return SubmitTrialResult(correct ? TrialResult.Correct : TrialResult.Incorrect);
        }

    }
}
