/*
 * Writes one JSON summary of a finished task to the battery log, combining the serialized
 * parameters with the accumulator's counts and with start and end times.
 */
using RALNOFEN.Utility;
using RALNOFEN.Utility.JSON;
using LightJson;
using TaskPattern;
using UnityEngine;

namespace MNRead
{
	public class MNReadSummaryLogger : GeneralTaskSummaryLogger
	{
		public JsonObject serializedScriptContext;

		
        private MNReadNewTaskConfig _taskConfig;
        

        public string LogName => "MNReadSummary";

        private double _startTime = 0;

        /// <summary>
        /// A StartTime of 0 counts as unset, so the getter falls back to the current Epoch.Time.
        /// The StartTime passed to the log and the one stored in the object then come from separate
        /// reads.
        /// </summary>
        public double StartTime
        {
	        get => _startTime != 0 ? _startTime : Epoch.Time;
	        set => _startTime = value;
        }

		public override void Finalize(ITaskAccumulatorOutput accumulatorOutput)
		{
			// Output of another type leaves summaryOutput null, and the first count read throws.
			var summaryOutput = accumulatorOutput as MNReadAccumulatorOutput;
			

			var batt = LogManager.GetBatteryLog();
            
			
			batt.LogJsonObject(LogName, StartTime,
				new JsonObject
			{
				{"Parameters", serializedScriptContext},

				{"TotalTrials", summaryOutput.totalTrials },

				{"NumCorrect", summaryOutput.totalCorrect },
				{"NumIncorrect", summaryOutput.totalIncorrect },
				{"NoResponse", summaryOutput.totalNoResponse },
				
				{"LongestCorrectSequence", summaryOutput.longestCorrectSequence },

				{"StartTime",  StartTime},
				{"EndTime",  Epoch.Time},
			});

		}
		
		public void SetTaskConfig(MNReadNewTaskConfig taskConfig)
		{
			_taskConfig = taskConfig;
		}
	}
}
