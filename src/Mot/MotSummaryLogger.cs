/*
 * Writes one summary entry to the battery log when the task finishes. The entry combines the
 * accumulator tallies with the serialized parameters and the start and end times.
 */
using RALNOFEN.Utility;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace Mot {
    public class MotSummaryLogger : GeneralTaskSummaryLogger
    {
        public string LogName => "Mot";
        public JsonObject serializedScriptContext;

        double _startTime;
        public double StartTime
        {
            // An unset start time (0) falls back to the current time, so each read can return a
            // different value until a start time is set.
            get => _startTime != 0 ? _startTime : Epoch.Time;
            set => _startTime = value;
        }

        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            MotAccumulatorOutput output = accumulatorOutput as MotAccumulatorOutput;

            var log = LogManager.GetBatteryLog();

            // StartTime is read twice, once as the entry time and once inside the body; EndTime is
            // taken when this entry is written.
            log.LogJsonObject(LogName, StartTime, new JsonObject()
            {
                ["Parameters"] = serializedScriptContext,
                ["TotalTrials"] = output.totalTrials,
                ["NumCorrect"] = output.totalCorrect,
                ["NumIncorrect"] = output.totalIncorrect,
                ["NoResponse"] = output.totalNoResponse,
                ["StartTime"] = StartTime,
                ["EndTime"] = Epoch.Time
            });
        }
    }
}
