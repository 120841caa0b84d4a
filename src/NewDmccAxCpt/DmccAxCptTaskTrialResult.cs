/*
 * Result of one trial as it is logged and accumulated: onset times, both responses with software
 * and hardware times, correctness, and the mind-wandering answer.
 */
using TaskPattern;

namespace NewDmccAxCpt {
  public class DmccAxCptTaskTrialResult : GeneralTaskTrialResult {
    public double presentationTime;
    /// <summary>
    /// -1 when the response timed out, as set by DmccAxCptTask.
    /// </summary>
    public int firstResponse;
    public double firstResponseStartTime;
    public double firstResponseStartTimeHW;
    public double firstResponseTime;
    public double firstResponseTimeHW;
    public int secondResponse;

		/// <summary>
		/// These alias the base timedOut and isCorrect fields, which hold the second response's
		/// status.
		/// </summary>
		public bool secondResponseTimedOut { get => timedOut; }
		public bool isSeceondResponseCorrect { get => isCorrect; }
		public double secondResponseStartTime;
    public double secondResponseStartTimeHW;
    public double secondResponseTime;
    public double secondResponseTimeHW;
    public bool firstResponseTimedOut;
    public bool isFirstResponseCorrect;
    public bool presentedMindWandering;
    public double mindWanderingResponseTime;
    public int mindWanderingResponse;
    public double presentCueTime;
    public double presentProbeTime;
    public double presentBorderTime;
  }
}
