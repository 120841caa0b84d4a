using System.Threading;
using RALNOFEN.Utility;
using Cysharp.Threading.Tasks;
using TaskPattern;
using UnityEngine;

namespace CoreSequence
{
    /// <summary>
    /// A step that waits for a certain response to be received, or timeout.
    /// </summary>
    public class GetResponseStep<T> : BaseSequenceStep, ITaskAbortRequestSource
    {
        private string key;
        private int timeOutDurationMS;
        private bool shouldAutoComplete;
        private T autoCompleteResponseValue;
        private bool blockResponses;
        private bool ignoreReturnKey = true;
        private bool ignoreBackspace = true;
        private bool waitForTTSInProgress;
        
        /// <summary>
        /// A new envelope is made on each run; it is null before the first run and after Reset.
        /// </summary>
        private SequenceResponseEnvelope<T> responseEnvelope;
        
        /// <summary>
        /// Default whenever the step timed out or has not run, even if a value was stored.
        /// </summary>
        public T ResponseValue
        {
            get
            {
                if (TimedOut || responseEnvelope == null)
                {
                    return default;
                }
                return responseEnvelope.ResponseValue;           
            }
        }
        public bool TimedOut { get; private set; }

        public AbortRequest AbortRequest { get; private set; }

        /// <param name="ID">The key for finding the response.</param>
        /// <param name="timeOutMS">The time to timeout in ms, or &lt;=0 to not to timeout.</param>
        /// <param name="autoCompleteOnTimeOut">If true, then on timeout, the step will auto-complete with the specified autoCompleteResponse instead of timing out.</param>
        /// <param name="autoCompleteResponse">The auto complete response value.</param>
        /// <param name="waitForTTSInProgress">If true, the step asks for its response only once the speech still playing (a non-looping audio source) has ended.</param>
        public GetResponseStep(string ID = "", int timeOutMS = -1, bool autoCompleteOnTimeOut = false, T autoCompleteResponse = default, bool blockResponses = false, bool waitForTTSInProgress = false)
        {
            this.key = ID;
            this.timeOutDurationMS = timeOutMS;
            this.shouldAutoComplete = autoCompleteOnTimeOut;
            this.autoCompleteResponseValue = autoCompleteResponse;
            this.blockResponses = blockResponses;
            this.waitForTTSInProgress = waitForTTSInProgress;
        }

        /// <param name="ignoreReturnKey">If false, a press of Return while the step waits ends it as a timeout.</param>
        /// <param name="ignoreBackspace">If false, a press of Backspace while the step waits ends it as a timeout.</param>
        public GetResponseStep(string eventName, int millisecondsTimeout, bool ignoreReturnKey, bool ignoreBackspace) : this(eventName, millisecondsTimeout)
        {
            this.ignoreReturnKey = ignoreReturnKey;
            this.ignoreBackspace = ignoreBackspace;
        }
 
        public override async UniTask RunAsync(CancellationToken ct)
        {
            while (waitForTTSInProgress && SpeechInProgress())
            {
                await UniTask.Yield(ct);
            }
            responseEnvelope = new SequenceResponseEnvelope<T>(blockResponses);
            responseEnvelope.SetStarted();
            
            tools.EventDispatcher.OnSequenceResponseNeeded(key, responseEnvelope);
            // The timeout counts from StepStartTime, which the runner sets; while it is -1 the
            // step never times out.
            UpdateTimedOut();
            while (!TimedOut && !responseEnvelope.HasResponded)
            {
                // Polls once per frame. A handler that responds inside the dispatch above ends the
                // wait without a yield.
                await UniTask.Yield(ct);
                ct.ThrowIfCancellationRequested();
                if ((!ignoreReturnKey && Input.GetKeyDown(KeyCode.Return)) || (!ignoreBackspace && Input.GetKeyDown(KeyCode.Backspace)))
                {
                    responseEnvelope.RespondAsTimedOut();
                }
                UpdateTimedOut();
            }

            // Response might be faked as timeout by developers. In this case, set the timedout flag
            if (responseEnvelope.HasResponded && responseEnvelope.ManuallyRespondedAsTimeOut)
            {
                TimedOut = true;
            }

            // Auto-complete only replaces a real timeout; a manual timeout has HasResponded set,
            // so it stays a timeout.
            if (TimedOut && shouldAutoComplete && !responseEnvelope.HasResponded)
            {
                TimedOut = false;
                responseEnvelope.Respond(autoCompleteResponseValue);
            }

            // Copied from the envelope so SimpleSequence can act on an abort raised by the
            // responder.
            this.AbortRequest = responseEnvelope.AbortRequest;
        }

        private static bool SpeechInProgress()
        {
            foreach (AudioSource source in Object.FindObjectsOfType<AudioSource>())
            {
                if (source.isPlaying && !source.loop)
                {
                    return true;
                }
            }
            return false;
        }

        private void UpdateTimedOut()
        {
            // Once true, it stays true until Reset or OverrideResult.
            if (TimedOut)
            {
                return;
            }
            // Needs a positive timeout and a started step; the elapsed Epoch.Time is compared
            // directly with timeOutDurationMS.
            TimedOut = timeOutDurationMS > 0 && this.StepStartTime > 0 && Epoch.Time - StepStartTime > timeOutDurationMS;
        }

        /// <summary>
        /// Overrides the result of this response step, no matter what it was loaded during the RunAsync process.
        /// </summary>
        public void OverrideResult(bool timedOut, T val = default)
        {
            // Writes with forceOverwrite, bypassing blockResponses and any earlier response. A
            // timeout stores default with a -1 response time. Before the first run only TimedOut
            // changes.
            TimedOut = timedOut;
            responseEnvelope?.RespondWithResponseAndStartTime(timedOut ? default : val, 
                timedOut ? -1 : Epoch.Time, 
                -1, 
                responseEnvelope.StartTime, 
                -1, 
                forceOverwrite: true);
        }
        
        public ResponseStepResult<T> GetResult()
        {
            // Before the first run the value is default and every time is -1.
            if (responseEnvelope == null)
            {
                return new ResponseStepResult<T>()
                {
                    Value = default,
                    TimedOut = false,
                    StartTime = -1,
                    StartTimeHardware = -1,
                    ResponseTime = -1,
                    ResponseTimeHardware = -1
                };
            }
            return new ResponseStepResult<T>()
            {
                Value = TimedOut ? default : ResponseValue,
                TimedOut = TimedOut,
                StartTime = responseEnvelope.StartTime,
                StartTimeHardware = responseEnvelope.StartTimeHardware,
                ResponseTime = responseEnvelope.ResponseTime,
                ResponseTimeHardware = responseEnvelope.ResponseTimeHardware
            };
        }

        public override void Reset()
        {
            base.Reset();
            responseEnvelope = null;
            TimedOut = false;
            // Cleared so the last run's abort request is not reported again.
            AbortRequest = new AbortRequest();
        }
    }
}
