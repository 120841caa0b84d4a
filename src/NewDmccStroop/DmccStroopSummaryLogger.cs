/*
 * Writes one summary record to the battery log when the task ends. Finalize takes the counts from
 * the DmccStroopAccumulatorOutput and places them in a JSON object together with the serialized
 * script parameters and the start and end times. It logs that object under logName.
 */
using TaskPattern;
using RALNOFEN.Utility;
using RALNOFEN.MonoBehaviours.Logging;
using EFMat;
using LightJson;

namespace NewDmccStroop {
    public class DmccStroopSummaryLogger : EFMatSummaryLogger {
        
        // Called by the FSM when the task is finalized
        public override void Finalize(ITaskAccumulatorOutput accumulatorOutput) {
            DmccStroopAccumulatorOutput output = accumulatorOutput as DmccStroopAccumulatorOutput;
             
            // Prepare log
            BatteryLog log = LogManager.GetBatteryLog();
            string category = logName;
            // The record is timestamped with the task start time, not with when Finalize runs.
            double timestamp = startTime;
            JsonObject entry = new JsonObject();
            entry.Add("Parameters", serializedScriptContext);
            entry.Add("TotalTrials", output.totalTrials);
            entry.Add("NumCorrect", output.totalCorrect);
            entry.Add("NumIncorrect", output.totalIncorrect);
            entry.Add("NoResponse", output.totalNoResponse);
            entry.Add("StartTime", startTime);
            // EndTime is read from Epoch.Time at the moment Finalize is called.
            entry.Add("EndTime", Epoch.Time);
            
            // Log the summary
            log.LogJsonObject(category, timestamp, entry);
        }
    }
}
