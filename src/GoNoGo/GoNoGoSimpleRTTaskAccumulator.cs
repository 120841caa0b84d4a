/*
 * Collects simple RT results. It counts collectible trials with their correct and incorrect
 * outcomes, stores every submitted response time, and on Output derives the median and the total
 * accuracy. The output object is created on the first AddResults, so Output returns null if no
 * result was ever added.
 */
namespace GoNoGo
{
    using _Tasks._EFMat.Shared.GTP;
    using System.Collections.Generic;
    using TaskPattern;

    public class GoNoGoSimpleRTTaskAccumulator : GoNoGoTaskAccumulator
    {
        protected GoNoGoSimpleRTTaskAccumulatorOutput accumulatorOutput;
        /// <summary>
        /// Created on the first add, so when it is non-null it holds at least one value, which
        /// CalculateMedianResponseTime relies on.
        /// </summary>
        protected List<double> responseTimesMS { get; set; }

        public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
            var _result = GtpHelper.CastToConcreteType<GoNoGoSimpleRTTaskTrialResult>(taskTrialResult);

            if (accumulatorOutput == null)
            {
                accumulatorOutput = new GoNoGoSimpleRTTaskAccumulatorOutput();
            }

            DoAddResults(_result);

            responseTimesMS ??= new List<double>();
            // Appended for every submitted result, including results without a collectible
            // response.
            responseTimesMS.Add(_result.EvaluatorOutput.ResponseTimeMS);
        }

        protected void DoAddResults(GoNoGoSimpleRTTaskTrialResult taskTrialResult)
        {
            GoNoGoSimpleRTTaskTrialEvaluatorOutput evalOutput = taskTrialResult.EvaluatorOutput;

            // Trials without a collectible response change none of the counts.
            if (evalOutput.HasCollectibleResponse)
            {
                accumulatorOutput.TotalCollectibleTrials++;
                // Exactly one of the correct and incorrect totals goes up for each counted trial.
                accumulatorOutput.TotalCorrectCollectibles += evalOutput.responseEvalResult == GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Correct ? 1 : 0;
                accumulatorOutput.TotalIncorrectCollectibles += evalOutput.responseEvalResult == GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Correct ? 0 : 1;
            }
        }

        public override ITaskAccumulatorOutput Output()
        {
            if(responseTimesMS != null && accumulatorOutput != null)
            {
                accumulatorOutput.MedianResponseTimesMS = CalculateMedianResponseTime();
            }

            if (accumulatorOutput != null)
            {
                // Correct collectibles plus correct rejections, divided by collectible trials;
                // with no collectible trials the accuracy is 0, which avoids a division by zero.
                // For example, 8 correct, 0 rejections and 10 trials give 0.8.
                accumulatorOutput.TotalAccuracy = accumulatorOutput.TotalCollectibleTrials > 0
                ? (double)(accumulatorOutput.TotalCorrectCollectibles + accumulatorOutput.TotalCorrectRejections) / accumulatorOutput.TotalCollectibleTrials
                : 0.0;
            }

            return accumulatorOutput; 
        }

        private double CalculateMedianResponseTime()
        {
            // Sorts the list in place, so the recorded order is lost. Odd count: 400, 200, 300
            // becomes 200, 300, 400, giving index 1 = 300. Even count: 200, 300, 400, 500 gives
            // (300 + 400) / 2 = 350.
            responseTimesMS.Sort();
            int count = responseTimesMS.Count;

            if (count % 2 == 1)
            {
                return responseTimesMS[count / 2];
            }
            else
            {
                double mid1 = responseTimesMS[count / 2 - 1];
                double mid2 = responseTimesMS[count / 2];
                return (mid1 + mid2) / 2.0;
            }
        }
    }
}
