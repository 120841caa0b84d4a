/*
 * One trial's outcome, built in EvaluateTrial and copied into feedback properties. selectedIndex
 * is -1 for a timeout or when there is no response data, and recordingPath may be empty.
 */
using System.Collections.Generic;
using TaskPattern;
using UnityEngine;

namespace SimpleStimulusResponse.Task.Task
{
    public class SimpleStimulusResponseTaskTrialResult : GeneralTaskTrialResult
    {
        public int selectedIndex;
        
        /// <summary>
        /// Copied from the response step in two forms each, one software-timed and one
        /// hardware-timed.
        /// </summary>
        public double responseStartTime;
        public double responseStartTimeHW;
        
        public double responseTime;
        public double responseTimeHW;
        
        public string recordingPath;
        
        /// <summary>
        /// EvaluateTrial sets this to an empty list.
        /// </summary>
        public List<string> displayed;
        
        // Additional outputs
        public Dictionary<string, string> strings;
        public Dictionary<string, double> numbers;
        public Dictionary<string, bool> bools;
        public Dictionary<string, LightJson.JsonObject> objects;
    }
}
