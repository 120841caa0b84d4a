using System.Collections.Generic;
using UnityEngine.InputSystem.LowLevel;

namespace TaskPattern
{
    /// <summary>
    /// Collects trial records and provides the reaction-time and input-time helpers.
    /// </summary>
    public class GeneralTaskTrialLogger : ITaskTrialLogger
    {
        protected List<ITaskTrialLoggerRecord> _trialRecords;
        /// <summary>
        /// Computed once, when the type is first initialised: epoch milliseconds minus input-system
        /// seconds × 1000. For example, Epoch.Time 1,000,000 and currentTime 2.5 s give 997,500.
        /// Later drift between the two clocks is not corrected.
        /// </summary>
        private static readonly double epochTimeOffset =
            RALNOFEN.Utility.Epoch.Time - InputState.currentTime * 1000.0;

        public virtual void AddRecord(ITaskTrialLoggerRecord record)
        {
            // The list is created lazily, so TrialRecords returns null until the first AddRecord.
            if (_trialRecords == null)
            {
                _trialRecords = new List<ITaskTrialLoggerRecord>();
            }

            _trialRecords.Add(record);
        }

        public virtual void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            
        }

        public virtual void AddAbortRequest(AbortRequest request)
        {
            // The request is only written to the console. It is not added to the trial records.
            UnityEngine.Debug.Log($"Abort request received but not logged. Consider overriding {nameof(AddAbortRequest)} in your trial logger. (request type: {request.requestType.ToString()}, reason: {request.reason})");
        }

        public List<ITaskTrialLoggerRecord> TrialRecords()
        {
            return _trialRecords;
        }

        public virtual void Finalize()
        {
        }

        /// <summary>
        /// This as T, or null. Tasks call it through their dynamically typed GeneralTask property,
        /// where the extension method of the same name cannot bind.
        /// </summary>
        public T CastToConcreteType<T>() where T : class
        {
            return this as T;
        }

        /// <summary>
        /// The multiplier that turns hardware times, kept in seconds, into milliseconds.
        /// </summary>
        public const double MILLISECONDS_PER_SECOND = 1000.0;

        /// <summary>
        /// Calculates reaction time based on start and end times. Also generates a negative one if input times are off.
        /// It also generates a negative one if the trial type is the no response type. (I don't see a way around this.)
        /// A lot of the trial classes just generate negative one's for their reaction time, so maybe they should use this.
        /// </summary>
        /// <param name="startTime">A epoch based time representing when the stimulus came up.</param>
        /// <param name="responseTime">A epoch based time representing when a response was entered. Calculated by multiplying the unity epochTime by 1000 and adding an offset.</param>
        /// <param name="timedOut">Whether the trial timed out.</param>
        /// <param name="multiplier">Multiplier to allow for conversion between different time units. Defaults to 1.</param>
        /// <returns>The measured reaction time with the given parameters. Or minus one if a response wasn't provided, or the start and response times are off.</returns>
        public static double CalculateReactionTime(double startTime, double responseTime, bool timedOut, double multiplier = 1) {
            // A start time of exactly 0 is accepted. A response earlier than the start still
            // yields a negative result here. Example: start 1000 and response 1350 with multiplier
            // 0.001 give 0.35.
            if (timedOut || startTime < 0 || responseTime < 0) return -1;
            return multiplier * (responseTime - startTime);
        }
        
        /// <summary>
        /// Calculates reaction time based on start and end times,
        /// allowing negative reaction times. This is an arguable poor understanding of what reaction time is and what it means.
        /// Negative reaction times are bad! Even 'negative reaction times' are still very slow actual reaction times. 
        /// It is simply the prediction of the response exceeds the speed of reaction by the user performing the response. 
        /// It is not appropriate to categorize reaction time as negative. It is only the calculated difference between the response
        /// time by the user and the stimulus reference.
        /// 
        /// A lot of tasks, like the SRT, Tobii ZeroX and others
        /// relied on this calculation because their precision before was terrible and the calculated input times would be off
        /// by milliseconds or tens of milliseconds. Now, most tasks use inputstate timing which is basically the same as UnityEngine.Time.
        /// 
        /// Using the other CalculateReactionTime is recommended, but this method is kept so that older code can use it without breaking
        /// (since older reaction time calculations are generally less reliable by nature of it) and if someone wants to use it as an 
        /// alternative they can as it is kept here.
        /// </summary>
        /// <param name="startTime">A epoch based time representing when the stimulus came up.</param>
        /// <param name="responseTime">A epoch based time representing when a response was entered. Calculated by multiplying the unity epochTime by 1000 and adding an offset.</param>
        /// <param name="timedOut">Whether the trial timed out.</param>
        /// <param name="multiplier">Multiplier to allow for conversion between different time units. Defaults to 1.</param>
        /// <returns>The measured reaction time with the given parameters. Or minus one if a response wasn't provided, or the start and response times are off.</returns>
        public static double CalculateReactionTimeIncludingNegativeTimes(double startTime, double responseTime, bool timedOut, double multiplier = 1) {
            // Only a timeout returns -1. Negative input times pass through into the difference.
            if (timedOut) return -1;
            return multiplier * (responseTime - startTime);
        }
        
        /// <summary>
        /// Since many tasks in the older data format would add an offset to try and resolve unity epoch times,
        /// a best effort in the name of maintaining backwards compatible data has been made to return that offset still.
        /// 
        /// However, it should not be considered ideal to use as the inputstate currentTime class was developed likely because they
        /// had timing issues of their own and eventually made a class that worked for them over Time.time.
        ///
        /// It will be likely that almost all input timings will have sufficient enoug precision now that the InputState class
        /// works well. If there are latency issues it is advised to look into the raw input data with time in seconds format.
        /// </summary>
        /// <param name="inputTime"> unity's InputState time in seconds. Use: UnityEngine.InputSystem.LowLevel.InputState </param>
        /// <returns>epoch time in ms with an offset for the timing difference of unity's input timings compared to epoch timings.</returns>
        public static double CalculateAdjustedInputTime(double inputTime)
        {
            // Example: with an offset of 997,500, an input at 3.0 s maps to 1,000,500 ms.
            return inputTime * 1000.0 + epochTimeOffset;
        }
    }
}
