/*
 * Trial output with a selected number plus start and end times.
 */
using TaskPattern;

namespace JALVOTIA.Core
{
	public class MindWanderingTrialOutput : GeneralTaskTrialOutput
	{
		public int selectedNum;
		public double startTime;
		public double endTime;
	}
}
