using System.Collections.Generic;
using JALVOTIA;
using TaskPattern;

namespace NewLanneVo
{
	//! WARNING: You must rename these class names to fit within your namespace
	public class LanneVoTaskTrialResult: GeneralTaskTrialResult
	{
		public int hits;
		public int misses;
		public int falseAlarms;
		public bool perfectAnswer;
		public bool timedOut;
		
		public int lastSelectedIndex;
		public double presentationTime;
		public double endTime;

		public double responseTime;
		public double responseStartTime;
		/// <summary>
		/// Set to 0 on timeout whatever was selected, and isCorrect is judged with 0 too.
		/// </summary>
		public int response;
		
		public List<int> responseSequence;
	}
}
