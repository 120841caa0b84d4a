/*
 * Raw results of one sequence run: the two responses and the cue, border and probe onset times.
 */
using CoreSequence;

namespace NewDmccAxCpt
{
	public class DmccAxCptTrialSequenceOutput : GeneralTrialSequenceOutput
	{
		public ResponseStepResult<int> Response1;
		public ResponseStepResult<int> Response2;
		public double ShowCueTime;
		public double ShowBorderTime;
		public double ShowProbeTime;
	}
}
