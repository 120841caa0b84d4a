using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;

namespace CoreSequence
{
    /// <summary>
    /// Wraps a step's response to a sequence event.
    /// </summary>
    public class SequenceResponseEnvelope<T> : ISequenceResponseHandle<T>, ITaskAbortRequestSource
    {
        public T ResponseValue { get; private set; }

        /// <summary>
        /// The time that the response was received, using the <seealso cref="Epoch"/> system.
        /// </summary>
        public double ResponseTime { get; private set; } = -1;

        /// <summary>
        /// The time that the response was received, using the <seealso cref="HardwareTime"/> system.
        /// </summary>
        public double ResponseTimeHardware { get; private set; } = -1;

        /// <summary>
        /// The time that the response envelope was set as started, using the <seealso cref="Epoch"/> system.
        /// </summary>
        public double StartTime { get; private set; } = -1;
        
        /// <summary>
        /// The time that the response envelope was set as started, using the <seealso cref="HardwareTime"/> system.
        /// </summary>
        public double StartTimeHardware { get; private set; } = -1;
        /// <summary>
        /// Never cleared once set, so each run needs a new envelope.
        /// </summary>
        public bool HasResponded { get; private set; } = false;
        public bool ManuallyRespondedAsTimeOut { get; private set; } = false;

        /// <summary>
        /// When set, ordinary responses are dropped without a warning; only forceOverwrite writes
        /// and the timeout methods change the envelope.
        /// </summary>
        private readonly bool blockResponses;
        
        public AbortRequest AbortRequest { get; private set; }
        
        public SequenceResponseEnvelope(bool blockResponses)
        {
            this.blockResponses = blockResponses;
        }

        /// <summary>
        /// Marks the response envelope as started. Responses at any point after this are considered time total response time.
        /// </summary>
        public void SetStarted()
        {
            // Only the Epoch time is set; StartTimeHardware stays -1 unless a respond call
            // supplies it.
            StartTime = Epoch.Time;
        }

        public void Respond(T val)
        {
            RespondWithResponseTime(val, Epoch.Time);
        }
        /// <summary>
        /// The response time is taken now and its hardware time is recorded as -1.
        /// </summary>
        public void RespondWithStartTime(T val, double startTime, double startTimeHardware = -1)
        {
            RespondWithResponseAndStartTime(val, Epoch.Time, -1, startTime, startTimeHardware);
        }
        public void RespondWithResponseTime(T val, double responseTime, double responseTimeHardware = -1)
        {
            // Keeps the stored start time but resets StartTimeHardware to -1.
            RespondWithResponseAndStartTime(val, responseTime, responseTimeHardware, StartTime, -1);
        }
        
        /// <summary>
        /// Respond in this envelope with a val, with custom durations measuring the total response time.
        /// </summary>
        public void RespondWithResponseAndStartTime(T val, double responseTime, double responseTimeHardware, double startTime, double startTimeHardware)
        {
            RespondWithResponseAndStartTime(val, responseTime, responseTimeHardware, startTime, startTimeHardware, false);
        }
        public void RespondWithResponseAndStartTime(T val, double responseTime, double responseTimeHardware, double startTime, double startTimeHardware, bool forceOverwrite)
        {
            // The first response wins; later ones log a warning and are discarded.
            if (!forceOverwrite)
            {
                if (blockResponses)
                {
                    return;
                }
                if (HasResponded)
                {
                    Debug.LogWarning("SequenceResponseEnvelope has already been responded to! Discarding extra responses.");
                    return;
                }   
            }
            
            HasResponded = true;
            ResponseValue = val;
            this.StartTime = startTime;
            this.StartTimeHardware = startTimeHardware;
            ResponseTime = responseTime;
            ResponseTimeHardware = responseTimeHardware;
        }

        /// <summary>
        /// Manually respond that this response should count as a timeout.
        /// </summary>
        public void RespondAsTimedOut()
        {
            // Not stopped by blockResponses or an earlier response, and leaves the stored value
            // and times unchanged.
            HasResponded = true;
            ManuallyRespondedAsTimeOut = true;
        }
        /// <summary>
        /// Manually respond that this response should count as a timeout, with the specified start times.
        /// </summary>
        public void RespondAsTimedOutWithStartTime(double startTime, double startTimeHardware = -1)
        {
            HasResponded = true;
            StartTime = startTime;
            StartTimeHardware = startTimeHardware;
            ManuallyRespondedAsTimeOut = true;
        }

        /// <summary>
        /// Read by GetResponseStep after the wait ends, letting the responder stop the sequence.
        /// </summary>
        public void SetAbortRequest(AbortRequest abortRequest)
        {
            AbortRequest = abortRequest;
        }
    }
}
