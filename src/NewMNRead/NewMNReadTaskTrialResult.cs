/*
 * Result of one trial: its sequence index, its response time and the evaluator's output.
 */
using System.Diagnostics.Contracts;
using TaskPattern;

namespace NewMNRead
{
	public class NewMNReadTaskTrialResult : GeneralTaskTrialResult
	{
		public int TrialNumber;
		public float ResponseTime;

		public NewMNReadTaskTrialEvaluatorOutput EvaluatorOutput;
	}
}
