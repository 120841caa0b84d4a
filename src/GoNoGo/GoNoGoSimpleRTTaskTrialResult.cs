/*
 * Base trial result plus the simple reaction-time evaluator output.
 */
using TaskPattern;

namespace GoNoGo
{
	public class GoNoGoSimpleRTTaskTrialResult : GoNoGoTaskTrialResult
    {
        public GoNoGoSimpleRTTaskTrialEvaluatorOutput EvaluatorOutput;
    }
}
