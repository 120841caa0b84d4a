/*
 * Runs an ordered list of steps one after another, sharing one event dispatcher and one
 * error-wrapping runner with every step. Builder methods append steps and handlers and return the
 * sequence for chaining. A run ends at an EndStep, an immediate abort request, a faulted step or
 * cancellation, and leaves WasCancelled, EndStepEncountered and AbortRequest for the caller. Steps
 * keep their state between runs, so ResetSequence is needed before running the same sequence
 * again.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Cysharp.Threading.Tasks;
using TaskPattern;
using UnityEngine;

namespace CoreSequence
{
    public class SimpleSequence : ITrialSequence, ITaskAbortRequestSource
    {
        public string Id { get; private set; }
        public bool WasCancelled { get; private set; }
        public bool EndStepEncountered { get; private set; }
        
        /// <summary>
        /// Non-null only while a run is active, which is how a second concurrent run is refused.
        /// </summary>
        private CancellationTokenSource ctSource;

        protected readonly List<ISequenceStep> steps = new();
        /// <summary>
        /// Handed to every step through SequenceStepTools, so all steps notify the same handlers.
        /// </summary>
        protected readonly SequenceEventDispatcher eventDispatcher = new();

        public AbortRequest AbortRequest { get; private set; }

        public SimpleSequence(string id)
        {
            Id = id;
        }

        public SimpleSequence AddEventHandler(ISequenceEventHandler handler)
        {
            // A null handler is skipped rather than added.
            if (handler != null)
            {
                eventDispatcher.Handlers.Add(handler);   
            }
            return this;
        }
        public SimpleSequence AddDebugEventLogger()
        {
            return AddEventHandler(new DebugSequenceEventLogger());
        }

        public async UniTask RunSequenceAsync(CancellationToken ct = default)
        {
            if (ctSource != null)
            {
                Debug.LogWarning($"Cannot run sequence {Id} again while it is already running!");
                return;
            }

            // Results from a previous run are cleared before the new run starts.
            WasCancelled = false;
            EndStepEncountered = false;
            AbortRequest = default;

            // A cancellable caller token is linked, so either the caller or CancelSequence can
            // stop the run; otherwise a private source still lets CancelSequence stop it.
            ctSource = ct.CanBeCanceled ?
                CancellationTokenSource.CreateLinkedTokenSource(new[] { ct }) : new CancellationTokenSource();
            // Captured so the finally block only disposes the source that this run created.
            var runSource = ctSource;
            var linkedToken = ctSource.Token;

            try
            {
                await RunSteps(linkedToken);
            } catch (OperationCanceledException)
            {
                // Caught so the run returns normally. A cancel of the caller's token is recorded
                // here; CancelSequence records its own.
                if (ct.IsCancellationRequested)
                {
                    WasCancelled = true;
                }
            }
            finally
            {
                // Cancelling before disposing stops sub-steps still holding the token, such as the
                // losers of a WhenAnyStep built without cancelStepsOnFinish. The source check covers
                // CancelSequence having already cleared the source, or a later run having replaced it.
                if (ctSource == runSource)
                {
                    ctSource?.Cancel();
                    ctSource?.Dispose();
                    ctSource = null;
                }
            }
        }

        protected virtual async UniTask RunSteps(CancellationToken ct)
        {
            foreach (var step in steps)
            {
                // The EndStep itself is never run; it only marks the end and stops the loop.
                if (step is EndStep endStep)
                {
                    EndStepEncountered = true;
                    break;
                }
                
                await RunSingleStepWrapErrors(step, ct);

                // Priority abort
                ct.ThrowIfCancellationRequested();

                // Only steps that expose an AbortRequest are checked, and the last non-None
                // request is kept. An Immediately request stops the sequence and also counts as an
                // end, while other request types are recorded and the steps continue.
                if (step is ITaskAbortRequestSource abortSource && abortSource.AbortRequest.requestType != AbortRequestType.None)
                {
                    AbortRequest = abortSource.AbortRequest;
                    if (AbortRequest.requestType == AbortRequestType.Immediately)
                    {
                        EndStepEncountered = true;
                        break;
                    }
                }
                
                // Also immediately stop running steps if current step has faulted.
                if (step.IsStepFaulted)
                {
                    break;
                }
            }
        }

        /// <summary>
        /// Also passed to steps as RunSubStepWrapErrors, so composite steps run their children with
        /// the same dispatcher and error handling. Cancellation is swallowed, leaving the step
        /// started but neither finished nor faulted. Any other exception is logged and marks the
        /// step faulted instead of propagating.
        /// </summary>
        protected async UniTask RunSingleStepWrapErrors(ISequenceStep step, CancellationToken ct)
        {
            try
            {
                step.PrepareToStart(new SequenceStepTools()
                {
                    EventDispatcher = eventDispatcher,
                    RunSubStepWrapErrors = RunSingleStepWrapErrors,
                });

                step.SetStarted();
                await step.RunAsync(ct);
                // A step that marked itself faulted during RunAsync, as the composite steps do, is
                // not also marked finished.
                if (!step.IsStepFaulted)
                {
                    step.SetAsFinished();   
                }
            } catch (OperationCanceledException)
            {
                // Do nothing, just need to catch the error
            }
            catch (Exception err)
            {
                Debug.LogException(err);
                Debug.LogError($"Sequence (type={step.GetType()}) errored with exception ({err.Message}):");
                step.SetAsFaulted();
            }
        }
        
        /// <summary>
        /// Resets the steps only, not the sequence's own flags. Without it a rerun would see stale
        /// state; for example, a WaitUntilFinishedStep would pass at once on a step still flagged
        /// finished.
        /// </summary>
        public void ResetSequence()
        {
            foreach (var step in steps)
            {
                step.Reset();
            }
        }
        /// <summary>
        /// Without an active run only the flag is set. During a run, clearing the source makes that
        /// run's finally block skip its own cancel and dispose.
        /// </summary>
        public void CancelSequence()
        {
            WasCancelled = true;
            
            ctSource?.Cancel();
            ctSource?.Dispose();
            ctSource = null;
        }

        /// <summary>
        /// Removes all the steps and handlers from the sequence.
        /// </summary>
        public void ClearSequence()
        {
            // Cancels first so a running sequence stops before its steps and handlers are removed;
            // the cancel flag set by that call is then cleared.
            CancelSequence();
            WasCancelled = false;
            EndStepEncountered = false;
            steps.Clear();
            eventDispatcher.Handlers.Clear();
        }

        public SimpleSequence AddStep(ISequenceStep step)
        {
            steps.Add(step);
            return this;
        }

        public SimpleSequence AddEvent(string id)
        {
            return AddEvent(new BasicEventStep(id));
        }
        public SimpleSequence AddEvent(BasicEventStep step)
        {
            return AddStep(step);
        }
        
        public SimpleSequence AddEvent<T>(string id, T content)
        {
            return AddEvent<T>(new BasicEventStep<T>(id, content));
        }
        public SimpleSequence AddEvent<T>(BasicEventStep<T> step)
        {
            return AddStep(step);
        }
        
        /// <param name="elementKey">The element key (or element group) to show. Use empty key to select all elements.</param>
        public SimpleSequence AddShow(string elementKey = "", object content = null)
        {
            return AddShow(new ShowElementStep(elementKey, content));
        }
        public SimpleSequence AddShow(ShowElementStep step)
        {
            return AddStep(step);
        }
        
        /// <param name="elementKey">The element key (or element group) to hide. Use empty key to select all elements.</param>
        public SimpleSequence AddHide(string elementKey = "")
        {
            return AddHide(new HideElementStep(elementKey));
        }
        public SimpleSequence AddHide(HideElementStep step)
        {
            return AddStep(step);
        }
        
        public SimpleSequence AddWaitSeconds(float seconds)
        {
            // Rounds seconds to whole milliseconds, e.g. 0.25f gives 250.
            return AddStep(new BasicWaitStep(Mathf.RoundToInt(seconds * 1000f)));
        }
        public SimpleSequence AddWaitMS(int ms)
        {
            return AddStep(new BasicWaitStep(ms));
        }
        
        /// <summary>
        /// The given step is only watched, not added here; unless a timeout is set, the wait ends
        /// only when something else runs that step to completion.
        /// </summary>
        public SimpleSequence AddWaitFor(ISequenceStep step)
        {
            return AddStep(new WaitUntilFinishedStep(step));
        }
        public SimpleSequence AddWaitForWithTimeOutMS(ISequenceStep step, int timeoutMs)
        {
            return AddStep(new WaitUntilFinishedStep(step, timeoutMs));
        }
        public SimpleSequence AddWaitForWithTimeOutSeconds(ISequenceStep step, float timeoutSeconds)
        {
            // The timeout is rounded to milliseconds, e.g. 1.2f gives 1200.
            return AddStep(new WaitUntilFinishedStep(step, Mathf.RoundToInt(timeoutSeconds * 1000f)));
        }
        
        public SimpleSequence AddYield(string key, int numContinuesRequired = 1)
        {
            return AddYield(new YieldStep(key, numContinuesRequired));
        }
        public SimpleSequence AddYield(YieldStep step)
        {
            return AddStep(step);
        }

        public SimpleSequence AddEnd()
        {
            return AddStep(new EndStep());
        }
        
        /// <summary>
        /// Immediately makes the sequence stop right after this step and set EndStepEncountered.
        /// </summary>
        public SimpleSequence AddAbort(string reason)
        {
            return AddAbort(new AbortRequest
            {
                requestType = AbortRequestType.Immediately,
                reason = reason
            });
        }
        public SimpleSequence AddAbort(AbortRequest request)
        {
            return AddStep(new AbortRequestStep(request));
        }
    }
}
