/*
 * Responder for MuriMulti trials that never times out. When asked for output, it pulls response
 * times and the first chosen index from the view that sent it, and packs them with the base start
 * and elapsed times into a MuriMultiResponderOutput.
 */
using System;
using RALNOFEN.Localization;
using RALNOFEN.Audio;
using GlmNet;
using RALNOFEN.MonoUtility;
using UnityEngine.Assertions;
using RALNOFEN.Utility;
using TaskPattern;

namespace MuriMulti
{
	public class MuriMultiResponder : GeneralTaskResponder
	{

		// Get the specific configuration
		private MuriMultiResponderConfig _config { get { return (this.Config as MuriMultiResponderConfig); } }

		// Can we ever timeout?
		protected override bool CanTimeout()
		{
			return false;
		}

		// How long before we timeout?
		protected override float TimeoutDurationInSeconds()
		{
			// Falls back to 15 seconds when Config is missing or is not a
			// MuriMultiResponderConfig, since the as-cast then yields null.
			if (_config == null) return 15.0f;
			UnityEngine.Debug.Log(String.Format("MuriMultiResponder - TimeoutDurationInSeconds - {0}", _config.timingConfig.trialTimeoutTime));
			return _config.timingConfig.trialTimeoutTime;
		}

		// Handle the trial ending
        protected override void DoFinishBegin()
        {
            base.DoFinishBegin();
			(this.TaskView as GeneralTaskResponseView)?.ResponderFinishedStartup();
        }

        // Give the responses back to the logger
		protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
		{
			// The sender must implement IMuriMultiResponderSource, because the getters below are
			// called on the cast result without a null check.
			IMuriMultiResponderSource source = sender as IMuriMultiResponderSource;
			// responseTime is -1 when the base flagged a no-response timeout; the other source
			// times are copied as they are.
			return new MuriMultiResponderOutput()
			{
				startTime = _startTime,
				responseTime = _noResponseTimeout ? -1 : source.GetResponseTime(),
				responseStartTime = source.GetResponseStartTime(),
				firstResponse = source.GetFirstResponse(),
				firstResponseTime = source.GetFirstResponseTime(),
				probeResponseStartTime = source.GetProbeResponseStartTime(),
				elapsedTime = _elapsedTime,
				timedOut = _noResponseTimeout,
			};
		}

	}

	public class MuriMultiResponderConfig : GeneralTaskResponderConfig
	{
		public MuriMultiTimingConfig timingConfig = null;
	}

	public class MuriMultiResponderOutput : GeneralTaskResponderOutput
	{
		public bool timedOut = false;
		public double responseTime;
		public double responseStartTime;
		public double firstResponseTime;
		public double probeResponseStartTime;
		public int firstResponse;
	}

}
