/*
 * Writes a timestamped JSON event stream for one progression run into a general log. The
 * constructor creates the log, tagged "AdhdProgression" with the serialized stage info and script
 * context, and records a Start event. Each later method appends one object holding an Event name,
 * the current Epoch.Time and that event's payload, so events appear in the order the calls are
 * made.
 */
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Utility;
using LightJson;

namespace ADHD.Progression
{
	public class AdhdProgressionLogger
	{
		private GeneralPartLog log;


		public AdhdProgressionLogger(Stimuli.ProgressionSubBatteryStageInfo stageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
		{
			this.log = LogManager.CreateGeneralLog(
				"AdhdProgression",
				stageInfo.Serialize(),
				scriptContext.Serialize());

			this.log.LogJsonObject(new JsonObject
			                       {
				                       { "Event", "Start" },
				                       { "Time", Epoch.Time }
			                       });
		}


		/// <summary>
		/// Uses the same SaveState payload as LogEnd, so the progress held when a session begins
		/// can be compared with the progress at its end.
		/// </summary>
		public void LogSessionStarting(ProgressionSavedState state)
		{
			this.log.LogJsonObject(new JsonObject
			                       {
				                       { "Event", "SessionStarting" },
				                       { "Time", Epoch.Time },
				                       { "SaveState", state.SerializeToJson() }
			                       });
		}


		public void LogStartStep(ProgressionScheme.Step step)
		{
			this.log.LogJsonObject(new JsonObject
			                       {
				                       { "Event", "StartStep" },
				                       { "Time", Epoch.Time },
				                       { "Step", step.id }
			                       });
		}


		public void LogFeedback(ProgressionFeedbackData feedbackData)
		{
			this.log.LogJsonObject(new JsonObject
			                       {
				                       { "Event", "ShowEndOfLevelFeedback" },
				                       { "Time", Epoch.Time },
				                       { "Feedback", feedbackData.ToLogObject() }
			                       });
		}


		/// <summary>
		/// Each cumulative entry becomes one array element through its own ToLogObject, so an empty
		/// list logs an empty Feedbacks array.
		/// </summary>
		public void LogSessionFeedback(List<ProgressionFeedbackCumulativeData> feedbackDatas)
		{
			this.log.LogJsonObject(new JsonObject
			                       {
				                       { "Event", "ShowSessionFeedback" },
				                       { "Time", Epoch.Time },
				                       { "Feedbacks", new JsonArray(feedbackDatas.Select(x => x.ToLogObject())) }
			                       });
		}


		public void LogEnd(ProgressionSavedState state)
		{
			this.log.LogJsonObject(new JsonObject
			                       {
				                       { "Event", "End" },
				                       { "Time", Epoch.Time },
				                       { "SaveState", state.SerializeToJson() }
			                       });
		}
	}
}
