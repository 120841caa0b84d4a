/*
 * Classifies one simple reaction-time trial from the collectible's appear and response timestamps.
 * A response later than the stimulus's visible duration (seconds times 1000) after appearance is
 * Late, and one earlier than earlyResponseBuffer milliseconds after appearance is Invalid.
 * Anything in between is Correct. A response time of zero or less counts as a timeout, and without
 * a response object nothing is classified.
 */
using TaskPattern;

namespace GoNoGo 
{
	public class GoNoGoSimpleRTTaskTrialEvaluator : ITrialEvaluator
    {
        private readonly GoNoGoTaskDatasetItem trial;

        public GoNoGoSimpleRTTaskTrialEvaluator(GoNoGoTaskDatasetItem trial)
        {
            this.trial = trial;
        }

        public GoNoGoSimpleRTTaskTrialEvaluatorOutput Evaluate(GoNoGoCollectibleResponse collectibleResponse, int earlyResponseBuffer)
        {
			GoNoGoSimpleRTTaskTrialEvaluatorOutput evaluation = new GoNoGoSimpleRTTaskTrialEvaluatorOutput() {
				HasCollectibleResponse = collectibleResponse != null,
                ShouldCollect = false
			};            

            if (collectibleResponse != null) {
                if (collectibleResponse.ResponseTimeEpoch > 0.0f) { // responded

                    evaluation.ResponseTimeMS = collectibleResponse.ResponseTimeEpoch - collectibleResponse.AppearTimeEpoch;

                    // Example: the stimulus appears at 10000 with VisibleDuration 1.5, so the
                    // window ends at 11500. A response at 11600 is Late, one at 10100 with a 150
                    // buffer is Invalid (before 10150), and one at 10400 is Correct.
                    if (collectibleResponse.ResponseTimeEpoch > trial.CollectibleStimulus.VisibleDuration*1000f + collectibleResponse.AppearTimeEpoch) { // after response window
                        evaluation.responseEvalResult = GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Late;
                    } else if (collectibleResponse.ResponseTimeEpoch < earlyResponseBuffer + collectibleResponse.AppearTimeEpoch) { // before buffer
                        evaluation.responseEvalResult = GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Invalid;
                    } else {
                        evaluation.responseEvalResult = GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Correct;
                    }
                } else { // timed out
                    evaluation.responseEvalResult = GoNoGoSimpleRTTaskTrialEvaluatorOutput.ResponseEvalResult.Late;
                    // A timed-out trial reports the full ResponseDuration, not VisibleDuration, as
                    // its reaction time.
                    evaluation.ResponseTimeMS = trial.CollectibleStimulus.ResponseDuration*1000.0;
                }

                // Copied from the stimulus whatever the classification, so a Late or Invalid trial
                // can still carry ShouldCollect true.
                evaluation.ShouldCollect = trial.CollectibleStimulus.IsCorrect;
            }

            return evaluation;
        }
    }
}
