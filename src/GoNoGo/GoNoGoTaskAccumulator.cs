/*
 * Tallies per-trial GoNoGo results into one running output object. AddResults creates the output
 * on first use and hands each result to DoAddResults, which counts collectible and navigation
 * responses separately. Output computes overall accuracy from the collectible counts before
 * returning the object, and returns null if no result was ever added.
 */
using EFMat;
using GoNoGo;
using _Tasks._EFMat.Shared.GTP;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskAccumulator : GeneralTaskAccumulator
    {
        protected GoNoGoTaskAccumulatorOutput GoNoGoAccumulatorOutput;

        /// <summary>
        /// Add results to accumulator output.
        /// </summary>
        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            if (GoNoGoAccumulatorOutput == null)
            {
                GoNoGoAccumulatorOutput = new GoNoGoTaskAccumulatorOutput();
            }

            DoAddResults(taskTrialResult, trialOutput);
        }

        protected virtual void DoAddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            // A single trial can add to both tallies, to one of them or to neither, depending on
            // which responses the evaluator saw.
            var result = taskTrialResult.CastToConcreteType<GoNoGoTaskTrialResult>();
            var evaluatorOutput = result.EvaluatorOutput;

            if (evaluatorOutput.HasCollectibleResponse)
            {
                GoNoGoAccumulatorOutput.TotalCollectibleTrials += 1;
                GoNoGoAccumulatorOutput.TotalCorrectCollectibles += evaluatorOutput.CollectibleCorrect ? 1 : 0;
                GoNoGoAccumulatorOutput.TotalIncorrectCollectibles += evaluatorOutput.CollectibleCorrect ? 0 : 1;
                // A false alarm is an incorrect collectible the participant acted on (not timed
                // out); a correct rejection is a correct one left alone until timeout. Example: an
                // incorrect, timed-out trial counts only as an incorrect collectible.
                GoNoGoAccumulatorOutput.TotalFalseAlarms += (!evaluatorOutput.CollectibleCorrect && !result.timedOut) ? 1 : 0;
                GoNoGoAccumulatorOutput.TotalCorrectRejections += (evaluatorOutput.CollectibleCorrect && result.timedOut) ? 1 : 0;
            }

            if (evaluatorOutput.HasNavResponse)
            {
                GoNoGoAccumulatorOutput.TotalNavTrials += 1;
                GoNoGoAccumulatorOutput.TotalCorrectNavs += result.EvaluatorOutput.NavCorrect ? 1 : 0;
                GoNoGoAccumulatorOutput.TotalIncorrectNavs += result.EvaluatorOutput.NavCorrect ? 0 : 1;
            }
        }

        public override ITaskAccumulatorOutput Output()
        {
            // Accuracy is recomputed on every call, so it reflects all results added so far.
            // Example: 6 correct out of 8 collectible trials gives 0.75.
            CalculateTotalAccuracy();
            return GoNoGoAccumulatorOutput;
        }

        private void CalculateTotalAccuracy()
        {
            if(GoNoGoAccumulatorOutput == null)
            {
                return;
            }

            // With no collectible trials this yields 0 instead of dividing by zero. Correct
            // rejections are already among the correct collectibles.
            GoNoGoAccumulatorOutput.TotalAccuracy =
                (GoNoGoAccumulatorOutput.TotalCollectibleTrials > 0)
                ? (double)GoNoGoAccumulatorOutput.TotalCorrectCollectibles
                        / (double)GoNoGoAccumulatorOutput.TotalCollectibleTrials
                : 0;
        }
    }
}
