/*
 * Runs a tutorial trial by reacting to a shared event queue instead of playing its sequences in
 * order. It first waits for the context's coordinator, then indexes the built sequences by id and
 * polls the queue, running the named sequences concurrently. Each queued event's callback is
 * answered once its work is done. The polling stops once any sequence reaches an EndStep, which is
 * signalled through the shared shouldEndTrial flag.
 */
using CoreTutorial;
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using UnityEngine;

namespace CoreSequence
{
    /// <summary>
    /// A general trial sequence controller that is capable of managing events after the sequence starts through
    /// <seealso cref="ParallelTutorialCoordinator"/> (e.g. HUD button press, main device touch).
    /// </summary>
    public class GeneralTutorialSequenceController : GeneralTrialSequenceController
    {
        private Guid contextId;
        private ParallelTutorialCoordinator coordinator;
        /// <summary>
        /// Written by concurrent HandleRunSeqEvent calls and read by the polling loop; it is the
        /// only exit condition of that loop.
        /// </summary>
        private bool shouldEndTrial = false;

        /// <summary>
        /// Rebuilt on each run; two sequences with the same Id make Dictionary.Add throw.
        /// </summary>
        private Dictionary<string, ITrialSequence> seqById = new();

        public GeneralTutorialSequenceController(Guid contextId)
        {
            this.contextId = contextId;
        }

        protected override async Task RunAllSequences(List<ITrialSequence> sequences)
        {
            // The queue belongs to the coordinator, so nothing can be read before it is acquired.
            await WaitUntilCoordinatorAcquired();
            
            shouldEndTrial = false;
            seqById.Clear();

            foreach (var seq in sequences)
            {
                seqById.Add(seq.Id, seq);
            }

            while (!shouldEndTrial)
            {
                // One event is taken per pass; an empty queue yields a frame rather than spinning.
                if (!shouldEndTrial && coordinator.EventQueue.TryGetNextEvent(out TutorialSequenceEventQueueEvent e))
                {
                    switch (e.type)
                    {
                        case TutorialSequenceEventQueueEventType.WaitUntilTrialStart:
                            HandleWaitUntilStartEvent(e);
                            break;
                        case TutorialSequenceEventQueueEventType.RunSequence:
                            // This will run in parallel
                            HandleRunSeqEvent(e).Forget();
                            break;
                    }
                } else
                {
                    await UniTask.Yield();
                }
            }
        }

        private void HandleWaitUntilStartEvent(TutorialSequenceEventQueueEvent e)
        {
            // Nothing has to wait here, so the caller is acknowledged immediately.
            e.doneCallback?.Invoke();
        }

        private async UniTask HandleRunSeqEvent(TutorialSequenceEventQueueEvent e)
        {
            if (seqById.TryGetValue(e.key, out var seq))
            {
                // Steps keep their flags from an earlier run, so a sequence requested a second
                // time is reset first.
                seq.ResetSequence();
                await RunSingleSequence(seq);
                if (seq.EndStepEncountered)
                {
                    shouldEndTrial = true;
                }
                // The callback fires only after the sequence finishes; the unknown-key branch also
                // fires it so the caller is not left waiting.
                e.doneCallback?.Invoke();
            } else
            {
                Debug.LogWarning($"Cannot find sequence by the key {e.key}.");
                e.doneCallback?.Invoke();
            }
        }

        /// <summary>
        /// Busy loop to wait until the parallel tutorial coordinator can be acquired from the context resource provider.
        /// </summary>
        private async UniTask WaitUntilCoordinatorAcquired()
        {
            // Sums frame time; after 1 second the error is logged on every further frame, and the
            // loop keeps retrying.
            float timeElapsed = 0f;
            while (!shouldEndTrial && coordinator == null)
            {
                TryAcquireCoordinator();
                if (coordinator != null)
                {
                    break;
                }
                await UniTask.Yield();
                timeElapsed += Time.deltaTime;
                if (timeElapsed > 1)
                {
                    Debug.LogError($"Cannot get parallel tutorial coordinator (context id={contextId})? Parallel tutorials should be ran within a parallel tutorial context.");
                }
            }
        }

        private void TryAcquireCoordinator()
        {
            if (coordinator != null)
            {
                return;
            }

            // Looks the coordinator up under the fixed key "tutorialCoordinator" in the context
            // given at construction; once found it is cached and later calls return early.
            if (GlobalServiceProvider.TryGetResourceFromContext<ParallelTutorialCoordinator>(
                    contextId, 
                    "tutorialCoordinator", 
                    out var resource))
            {
                coordinator = resource;
                Debug.Log($"Successfully acquired parallel tutorial coordinator from context (context id={contextId})");
                return;
            }
        }
    }
}
