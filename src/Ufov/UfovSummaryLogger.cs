/*
 * Writes one summary record for a finished task into the battery log under the name "Ufov": the
 * serialized parameters, the accumulator's counts, and the start and end times.
 */
using EFMat;
using UnityEngine;
using RALNOFEN;
using LightJson;
using TaskPattern;

namespace Ufov
{
	public class UfovSummaryLogger : GeneralTaskSummaryLogger
	{
		private double _startTime = 0;

		public string LogName { get { return "Ufov"; } }
		public double StartTime
		{
			// Zero means unset, so the getter then returns the current epoch time instead of a
			// stored start.
			get { return _startTime != 0 ? _startTime : RALNOFEN.Utility.Epoch.Time; }
			set { _startTime = value; }
		}

		public JsonObject serializedScriptContext;

		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
		{
			// The counts written below come from the output built by UfovAccumulator.
			var ufovOutput = accumulatorOutput as UfovAccumulatorOutput;
			BatteryLog log = LogManager.GetBatteryLog();
            string logName = LogName;
            double startTime = this.StartTime;

            JsonObject jsonObject = new JsonObject();
            jsonObject.Add("Parameters", serializedScriptContext);
            jsonObject.Add("TotalTrials", ufovOutput.totalTrials);
            jsonObject.Add("NumCorrect", ufovOutput.totalCorrect);
            jsonObject.Add("NumIncorrect", ufovOutput.totalIncorrect);
            jsonObject.Add("NumCorrectCentral", ufovOutput.totalFocusCorrect);
            jsonObject.Add("NumIncorrectCentral", ufovOutput.totalFocusIncorrect);
            jsonObject.Add("NumCorrectPeripheral", ufovOutput.totalTargetCorrect);
            jsonObject.Add("NumIncorrectPeripheral", ufovOutput.totalTargetIncorrect);
            jsonObject.Add("NoResponse", ufovOutput.totalNoResponse);
            jsonObject.Add("StartTime", StartTime);
            // EndTime is taken at the moment of logging, so it marks when Finalize ran.
            jsonObject.Add("EndTime", RALNOFEN.Utility.Epoch.Time);

            log.LogJsonObject(logName, startTime, jsonObject);
		}
    }
}
