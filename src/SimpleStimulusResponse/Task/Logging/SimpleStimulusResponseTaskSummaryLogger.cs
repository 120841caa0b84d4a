/*
 * Keeps the serialized parameters and script context handed in through its two setters. On
 * Finalize it writes one JSON entry to the battery log under logName, stamped with startTime,
 * joining them with the run's totals from the accumulator output. The setters and the public
 * fields must be filled before Finalize, since it reads them as they stand at that moment.
 */
using System;
using System.Globalization;
using LightJson;
using TaskPattern;

namespace SimpleStimulusResponse.Task.Logging
{
    /// <summary>
    /// Writes a task run's summary as an entry of the battery log, under logName.
    /// </summary>
    public class SimpleStimulusResponseTaskSummaryLogger : GeneralTaskSummaryLogger
    {
        public string logName = "SimpleStimulusResponseTask";
        public string logFileName;
        public double startTime;

        /// <summary>
        /// Null until the matching setter is called, and then logged as that null value.
        /// </summary>
        private JsonObject _serializedParameters;
        private JsonObject _serializedScriptContext;

        public void SetSerializedParameters(JsonObject parameters)
        {
            _serializedParameters = parameters;
        }

        public void SetSerializedScriptContext(JsonObject scriptContext)
        {
            _serializedScriptContext = scriptContext;
        }

        /// <summary>
        /// Accuracy is correct over all trials, timeouts included; 0 without trials.
        /// </summary>
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
        {
            // A null or differently typed output falls back to a fresh output, so the entry is
            // still written, with that object's values.
            var output = accumulatorOutput as SimpleStimulusResponseTaskAccumulatorOutput ?? new SimpleStimulusResponseTaskAccumulatorOutput();

            // Accuracy divides as double, so 7 correct of 10 trials gives 0.7 rather than the
            // integer quotient 0. EndDate uses the invariant culture, so its month/day/year layout
            // does not follow the device locale.
            LogManager.GetBatteryLog().LogJsonObject(logName, startTime, new JsonObject
            {
                { "Parameters", _serializedParameters },
                { "ScriptContext", _serializedScriptContext },
                { "LogFileName", logFileName },
                { "TotalTrials", output.totalTrials },
                { "NumCorrect", output.totalCorrect },
                { "NumIncorrect", output.totalIncorrect },
                { "NoResponse", output.totalTimedOut },
                { "Accuracy", output.totalTrials == 0 ? 0.0 : (double) output.totalCorrect / output.totalTrials },
                { "MeanReactionTime", output.MeanReactionTime },
                { "StartTime", startTime },
                { "EndTime", RALNOFEN.Utility.Epoch.Time },
                { "EndDate", DateTime.UtcNow.ToString("MM/dd/yyyy HH:mm:ss", CultureInfo.InvariantCulture) + " UTC" }
            });
        }
    }
}
