/*
 * Writes MuriMulti trial data as JSON objects to a general log on the MuriMulti stream: a Start
 * event, one Trial event per AddResults call, and an End event. Each Trial record merges the cast
 * trial result with the current item configurator's probe and correct answer, and derives cue and
 * probe reaction times. SetItemAndTaskConfigurator must be called before AddResults, which reads
 * itemConfigurator.Trial. EndTrialLogger needs the log that BeginTrialLogger or AddResults
 * created.
 */
using UnityEngine;
using StateStreamMessages;
using JStream;
using LightJson;
using LightJson.Serialization;
using LogSchema;
using TaskPattern;
using RALNOFEN.MonoUtility;
using RALNOFEN.Utility;
using JALVOTIA.Core;

namespace MuriMulti
{
	public class MuriMultiTrialLogger : EFMat.EFMatTrialLogger
	{
		private GeneralPartLog TrialLog;
		private MuriMultiItemConfigurator itemConfigurator;
		private MuriMultiTaskConfig taskConfigurator;

		// iTask construct
		override public void BeginTrialLogger()
        {
            string stream = "MuriMulti";
			TrialLog = LogManager.CreateGeneralLog(stream, serializedStageInfo, serializedScriptContext);
            
			GeneralPartLog logger = TrialLog;
			JsonObject additionalInformation = new JsonObject();
			additionalInformation.Add("Event", "Start");
			additionalInformation.Add("Time", Epoch.Time);
			logger.LogJsonObject(additionalInformation);
        }

        // iTask construct
        override public void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
        {
		    // just in case BeginTrialLogger isn't called external to this call
            if (TrialLog == null)
            {
                // Starts the log lazily so that a Start event comes before the first trial even if
                // the caller skipped BeginTrialLogger.
                BeginTrialLogger();
            }

			// The result must be a MuriMultiTaskTrialResult; otherwise the as-cast gives null.
			MuriMultiTaskTrialResult trialResult = taskTrialResult as MuriMultiTaskTrialResult;
			double r = trialResult.responseTime;
			GeneralPartLog logger = TrialLog;
			JsonObject additionalInformation = new JsonObject();
			additionalInformation.Add("Event", "Trial");
			additionalInformation.Add("Probe", itemConfigurator.Trial.probe);

			// Integer indices are cast to double so they are added as JSON numbers.
			additionalInformation.Add("CueResponse", (double)trialResult.firstResponse);
			additionalInformation.Add("CueResponseStartTime", trialResult.responseStartTime);
			additionalInformation.Add("CueResponseTime", trialResult.firstResponseTime);
			additionalInformation.Add("CuePresentationTime", trialResult.presentCueTime);
			// -1 marks no first response; otherwise the reaction time is the response time minus
			// the start time, for example 101.25 - 100.0 = 1.25.
			additionalInformation.Add("CueReactionTime", trialResult.firstResponseTime == -1 ? -1 : trialResult.firstResponseTime - trialResult.responseStartTime);

			additionalInformation.Add("ProbePresentationTime", trialResult.presentProbeTime);
			additionalInformation.Add("ProbeCorrectResponse", (double)itemConfigurator.Trial.correct);
			additionalInformation.Add("ProbeResponse", (double)trialResult.response);
			additionalInformation.Add("ProbeResponseStartTime", trialResult.probeResponseStartTime);
			additionalInformation.Add("ProbeResponseTime", r);
			// Timed-out trials log -1 instead of a difference taken from the recorded response
			// time.
			additionalInformation.Add("ProbeReactionTime", trialResult.timedOut ? -1 : r - trialResult.probeResponseStartTime);
			additionalInformation.Add("IsCorrect", trialResult.isCorrect);
			additionalInformation.Add("TimedOut", trialResult.timedOut);
			additionalInformation.Add("PresentationTime", trialResult.presentationTime);
			additionalInformation.Add("BorderPresentationTime", trialResult.presentBorderTime);

			additionalInformation.Add("PresentedMindWandering", trialResult.presentedMindWandering);
			additionalInformation.Add("MindWanderingResponseTime", trialResult.mindWanderingResponseTime);
			additionalInformation.Add("MindWanderingResponse", (double)trialResult.mindWanderingResponse);
			
            logger.LogJsonObject(additionalInformation);
		}

        // iTask construct
        override public void EndTrialLogger()
        {
			GeneralPartLog logger = TrialLog;
			JsonObject additionalInformation = new JsonObject();
			additionalInformation.Add("Event", "End");
			additionalInformation.Add("Time", Epoch.Time);
			logger.LogJsonObject(additionalInformation);
		}

		/// <summary>
		/// Must run before AddResults, because the item configurator supplies each trial's probe
		/// and correct response.
		/// </summary>
		public void SetItemAndTaskConfigurator(MuriMultiItemConfigurator itemConfig, MuriMultiTaskConfig taskConfig)
		{
			taskConfigurator = taskConfig;
			itemConfigurator = itemConfig;
		}

		private string CardString(bool isWholeNumber, string numerator, string denominator)
		{
			if (isWholeNumber) return numerator;
			return numerator + "/" + denominator;
		}

	}
}
