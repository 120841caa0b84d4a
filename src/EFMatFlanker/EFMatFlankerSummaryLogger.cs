/*
 * Writes one battery-log JSON summary of a finished flanker run. It reads counts and derived
 * statistics from the accumulator output, along with the serialized script context and the
 * logger's start time, and records the end time at the moment of finalizing. The accuracy, mean
 * and median values are only filled in once the accumulator's Output has run, so that has to
 * happen before this is called.
 */
using UnityEngine;
using TaskPattern;
using EFMat;
using LightJson;

namespace EFMatFlanker
{
    public class EFMatFlankerSummaryLogger : EFMatSummaryLogger
    {
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // The output has to be the flanker accumulator output, because every field below is
            // read from it.
            EFMatFlankerAccumulatorOutput flankerOutput = accumulatorOutput as EFMatFlankerAccumulatorOutput;

            BatteryLog log = LogManager.GetBatteryLog();
            // The name and start time are copied into locals once and used for both the JSON
            // fields and the log call.
            string logName = this.logName;
            double startTime = this.startTime;

            JsonObject jsonObject = new JsonObject();
            // The serialized script context is stored under Parameters, so the summary carries the
            // settings it was run with.
            jsonObject.Add("Parameters", serializedScriptContext);
            // The per-category blocks (congruent, incongruent, switch, non-switch) each give hits,
            // misses, no-responses, accuracy, mean and median, in the same order.
            jsonObject.Add("TotalTrials", flankerOutput.totalTrials);
            jsonObject.Add("CongruentHits", flankerOutput.totalCongruentHits);
            jsonObject.Add("CongruentMisses", flankerOutput.totalCongruentMisses);
            jsonObject.Add("CongruentNoResponse", flankerOutput.totalCongruentNoResponses);
            jsonObject.Add("CongruentHitAccuracy", flankerOutput.totalCongruentHitAccuracy);
            jsonObject.Add("CongruentHitAverageReactionTime", flankerOutput.totalCongruentHitAverageReactionTime);
            jsonObject.Add("CongruentHitMedianReactionTime", flankerOutput.congruentHitMedianReactionTime);
            jsonObject.Add("IncongruentHits", flankerOutput.totalIncongruentHits);
            jsonObject.Add("IncongruentMisses", flankerOutput.totalIncongruentMisses);
            jsonObject.Add("IncongruentNoResponse", flankerOutput.totalIncongruentNoResponses);
            jsonObject.Add("IncongruentHitAccuracy", flankerOutput.totalIncongruentHitAccuracy);
            jsonObject.Add("IncongruentHitAverageReactionTime", flankerOutput.totalIncongruentHitAverageReactionTime);
            jsonObject.Add("IncongruentHitMedianReactionTime", flankerOutput.incongruentHitMedianReactionTime);
            jsonObject.Add("SwitchHits", flankerOutput.totalSwitchHits);
            jsonObject.Add("SwitchMisses", flankerOutput.totalSwitchMisses);
            jsonObject.Add("SwitchNoResponse", flankerOutput.totalSwitchNoResponses);
            jsonObject.Add("SwitchHitAccuracy", flankerOutput.totalSwitchHitAccuracy);
            jsonObject.Add("SwitchHitAverageReactionTime", flankerOutput.totalSwitchHitAverageReactionTime);
            jsonObject.Add("SwitchHitMedianReactionTime", flankerOutput.switchHitMedianReactionTime);
            jsonObject.Add("NonSwitchHits", flankerOutput.totalNonSwitchHits);
            jsonObject.Add("NonSwitchMisses", flankerOutput.totalNonSwitchMisses);
            jsonObject.Add("NonSwitchNoResponse", flankerOutput.totalNonSwitchNoResponses);
            jsonObject.Add("NonSwitchHitAccuracy", flankerOutput.totalNonSwitchHitAccuracy);
            jsonObject.Add("NonSwitchHitAverageReactionTime", flankerOutput.totalNonSwitchHitAverageReactionTime);
            jsonObject.Add("NonSwitchHitMedianReactionTime", flankerOutput.nonSwitchHitMedianReactionTime);
            // The output's correct and incorrect counts are written under the keys TotalHits and
            // TotalMisses.
            jsonObject.Add("TotalHits", flankerOutput.totalCorrect);
            jsonObject.Add("TotalMisses", flankerOutput.totalIncorrect);
            jsonObject.Add("TotalNoResponse", flankerOutput.totalNoResponse);
            jsonObject.Add("TotalHitAccuracy", flankerOutput.totalHitAccuracy);
            jsonObject.Add("TotalHitAverageReactionTime", flankerOutput.totalHitAverageReactionTime);
            jsonObject.Add("TotalHitMedianReactionTime", flankerOutput.totalHitMedianReactionTime);
            jsonObject.Add("StartTime", startTime);
            // The end time is taken now, when finalizing, and not when the last trial ended.
            jsonObject.Add("EndTime", RALNOFEN.Utility.Epoch.Time);
            // The summary is written into the battery log under the logger's name and keyed by the
            // run's start time.
            log.LogJsonObject(logName, startTime, jsonObject);
        }
    }
}
