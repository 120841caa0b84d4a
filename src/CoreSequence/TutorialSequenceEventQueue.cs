using CoreTutorial;
using System;
using System.Collections.Generic;

namespace CoreSequence
{
    /// <summary>
    /// The event queue that the parallel tutorial sequence controller runs. Designed to be pushed by the main tutorial runner, <seealso cref="TutorialView"/>.
    /// </summary>
    public class TutorialSequenceEventQueue
    {
        /// <summary>
        /// Events are handled strictly in the order they were queued.
        /// </summary>
        private Queue<TutorialSequenceEventQueueEvent> queue = new Queue<TutorialSequenceEventQueueEvent>();
        
        /// <summary>
        /// Returns false when empty, and the controller then yields a frame.
        /// </summary>
        public bool TryGetNextEvent(out TutorialSequenceEventQueueEvent e)
        {
            return queue.TryDequeue(out e);
        }

        /// <summary>
        /// Exposed to the view runners to queue the parallel controllers to wait until trial starts to run.
        /// </summary>
        public void WaitUntilTrialStart(Action doneCallback = null)
        {
            queue.Enqueue(new TutorialSequenceEventQueueEvent()
            {
                type = TutorialSequenceEventQueueEventType.WaitUntilTrialStart,
                doneCallback = doneCallback
            });
        }
        /// <summary>
        /// Exposed to the view runners to queue the parallel controllers to run a sequence associated with the key.
        /// This function is not per device, so only one context can own the right to run this function.
        /// </summary>
        public void RunSequence(string key, Action doneCallback = null)
        {
            queue.Enqueue(new TutorialSequenceEventQueueEvent()
            {
                type = TutorialSequenceEventQueueEventType.RunSequence,
                key = key,
                doneCallback = doneCallback
            });
        }
    }
}
