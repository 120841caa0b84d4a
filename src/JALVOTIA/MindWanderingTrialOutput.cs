using TaskPattern;

namespace JALVOTIA
{
	public class MindWanderingTrialOutput : GeneralTaskTrialOutput
	{
		public int selectedNum;
		public double startTime;
		public double endTime;
	}
}
