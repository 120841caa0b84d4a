/*
 * Connects the gamified game layer to the task sequence. Responses arrive from the game as an
 * event carrying a pair of collectible and nav responses; they are stored for the getters and
 * release whichever sequence response handle is waiting. The handle and the response can come in
 * either order, and whichever arrives second triggers Respond(0). Sequence events turn pause,
 * unpause and tutorial actions into task events, and OverrideResult writes a synthetic response.
 */
namespace GoNoGoGamified
{
    using CoreSequence;
    using GoNoGo;
    using PolyRulesGoNoGo.Shared;

    public class GoNoGoGamifiedTaskResponseViewAdapter : TaskResponseViewAdapter, IGoNoGoResponseSource
    {
        GoNoGoCollectibleResponse collectibleResponse;
        GoNoGoNavResponse navResponse;

        ISequenceResponseHandle<int> responseHandle;
        /// <summary>
        /// True when a response came in before any handle was requested.
        /// </summary>
        bool responsePending;

        GoNoGoTaskResponseViewConfig _config => Config as GoNoGoTaskResponseViewConfig;

        protected override bool DoPresent()
        {
            // Clears the previous trial's responses and the pending flag, so leftover data does
            // not release the next handle.
            collectibleResponse = null;
            navResponse = null;
            responsePending = false;

            return base.DoPresent();
        }

        protected override void AddListeners()
        {
            // The callback is cast to the exact Action type the event carries for the response
            // pair.
            TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom, ((System.Action<(GoNoGoCollectibleResponse, GoNoGoNavResponse)>)ResponseCallback));
        }

        private void ResponseCallback((GoNoGoCollectibleResponse, GoNoGoNavResponse) responses)
        {
            collectibleResponse = responses.Item1;
            navResponse = responses.Item2;

            // The value 0 only signals that responses arrived; the data is read through the
            // getters. A response may arrive before any handle was requested; it is then held
            // until one is requested.
            if (responseHandle == null)
            {
                responsePending = true;
                return;
            }
            var handle = responseHandle;
            // Cleared before Respond, so a later response cannot answer the same handle again
            // through this path.
            responseHandle = null;
            handle.Respond(0);
        }

        public GoNoGoCollectibleResponse GetCollectibleResponse()
        {
            return collectibleResponse;
        }

        public GoNoGoNavResponse GetNavResponse()
        {
            return navResponse;
        }

        public override void HandleSequenceEvent(ISequenceEvent e)
        {
            switch (e.Id)
            {
                case "pause":
                    // The bool tells listeners to pause (true) or resume (false).
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom2, true);
                    break;
                case "unpause":
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.AddListenerCustom2, false);
                    break;
                case "OverrideResult":
                    // The response time is 1 when the stimulus is correct and 0 otherwise, against
                    // an appear time of 0. No handle is answered here; the values are only read
                    // through the getters.
                    collectibleResponse = new GoNoGoCollectibleResponse
                    {
                        AppearTimeEpoch = 0,
                        ResponseTimeEpoch = (_config.CollectibleStimulus.IsCorrect) ? 1 : 0
                    };

                    // The nav response always uses the first shared nav stimulus.
                    var index = 0;
                    var navStim = this._config.SharedNavStimuli[index];
                    navResponse = new GoNoGoNavResponse 
                    { 
                        Index = index,
                        Directions = navStim.Directions
                    };
                    break;
                default:
                    // Any other event id is passed on unchanged as a tutorial action.
                    TaskEventManager.Instance.TriggerEvent(TaskEvent.DoTutorialAction, e.Id);
                    break;
            }
        }

        public override void ShowElement(string key, object content = null) { }
        public override void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            // A direct cast, so a handle whose type argument is not int throws
            // InvalidCastException.
            this.responseHandle = (ISequenceResponseHandle<int>)responseHandle;
            if (responsePending)
            {
                responsePending = false;
                var handle = this.responseHandle;
                this.responseHandle = null;
                handle.Respond(0);
            }
        }

        public override void HideElement(string key) { }

        protected override void RequestAbort(TaskPattern.AbortRequest abortRequest)
        {
            // Sets the abort request and answers -1; with no handle waiting, both calls do
            // nothing. The handle field is not cleared.
            responseHandle?.SetAbortRequest(abortRequest);
            responseHandle?.Respond(-1); 
        }
    }
}
