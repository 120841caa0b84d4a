using TaskPattern;

namespace NewLanneVo
{
	/// <summary>
	/// Waits for a button or key of the response view; an unanswered trial times out after the
	/// stage's response timeout (none when it is 0).
	/// </summary>
	public class LanneVoResponder : GeneralTaskResponder
	{
		private LanneVoResponderConfig _config => Config as LanneVoResponderConfig;

		protected override bool CanTimeout()
		{
			return _config?.timingConfig != null && TimeoutDurationInSeconds() > 0f;
		}

		/// <summary>
		/// The hub sets only trialTimeoutTime; a stage sets responseTimeoutTime, which wins.
		/// </summary>
		protected override float TimeoutDurationInSeconds()
		{
			LanneVoTimingConfig timing = _config?.timingConfig;
			if (timing == null) return base.TimeoutDurationInSeconds();
			return timing.responseTimeoutTime > 0 ? (float)timing.responseTimeoutTime : (float)timing.trialTimeoutTime;
		}

		protected override void DoFinishBegin()
		{
			base.DoFinishBegin();
			(TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
		}

		protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
		{
			var output = ConstructBaseOutput<LanneVoResponderOutput>(sender);
			var source = (sender ?? TaskView) as ILanneVoResponderSource;
			output.responseStartTime = source != null ? source.GetResponseStartTime() : _startTime;
			output.responseTime = _noResponseTimeout || source == null ? -1 : source.GetResponseTime();
			return output;
		}
	}
}
