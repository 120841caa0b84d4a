/*
 * Classifies one event for one response button, either a user press or a deadline tick, into an
 * evaluation outcome. It also updates the shared button state and the running span in place, and
 * may return a new span record. SetupEvaluation stores the inputs and must come before Evaluate.
 * Evaluate picks a phase by comparing the audio-clip time with the thresholds of the current span,
 * then hands the phase to the tap, start-span, end-span or extended-partial-span helper according
 * to the kind of response and the button's state. GetDeadline follows the same branch choice to
 * report the clip time of the next tick. The output class at the end holds the evaluations, button
 * states, deadlines and spans for one timestep.
 */
using System;
using System.Collections.Generic;
using CYVETIA.Core;
using TMPro;
using UnityEngine;

namespace CYVETIA.MART
{
    public class MARTTaskTrialEvaluatorHelper
    {
        /// <summary>
        /// Evaluate derives exactly one phase per call. Each helper maps that phase to an outcome
        /// and to changes of state.
        /// </summary>
        enum MartEvalPhase
        {
            InputTooEarly,
            InputCorrectlyBeforeReminder,
            AutoReminderTimeReached,
            InputCorrectlyAfterReminder,
            InputTooLate,
            AutoResponseWindowEnded,
            InputButNoMoreSpans,
        }
        
        /// <summary>
        /// These fields hold only the inputs from the latest SetupEvaluation. Evaluate and its
        /// helpers read nothing else about the event.
        /// </summary>
        double timeInTrial;
        double timeInAudioClip;
        CyvetiaMartResponseOutput.EntryType responseEntryType;
        // original response definition.
        MARTTrialResponseDefinition responseDefinition;
        /// <summary>
        /// Changed in place by the helpers, so the object passed in reflects the new reminder,
        /// active and span-count state after Evaluate.
        /// </summary>
        MartResponseButtonState buttonState;
        // this is the current running span state object (if any)
        MartSpanState activeSpan = null;
        bool isTargetButton;
        /// <summary>
        /// Changes several branches. In this mode, early or out-of-spans input still closes the
        /// response, and a timed button has no end deadline (see GetDeadline).
        /// </summary>
        bool frtMode;
        /// <summary>
        /// Overwrites all eight inputs. Call it before each Evaluate, because this helper keeps the
        /// previous values otherwise.
        /// </summary>
        public void SetupEvaluation(
            double timeInTrial, 
            double timeInAudioClip,
            CyvetiaMartResponseOutput.EntryType responseEntryType, 
            MARTTrialResponseDefinition responseDefinition, 
            MartResponseButtonState buttonState,
            MartSpanState activeSpan,
            bool isTargetButton,
            bool frtMode)
        {
            this.timeInTrial = timeInTrial;
            this.timeInAudioClip = timeInAudioClip;
            this.responseEntryType = responseEntryType;
            this.responseDefinition = responseDefinition;
            this.buttonState = buttonState;
            this.isTargetButton = isTargetButton;
            this.frtMode = frtMode;
            this.activeSpan = activeSpan;
        }
        
        (MartTapEvaluation evaluation, bool shouldStopReason, MartSpanState maybeNewSpan) GetTapEvaluation(MartEvalPhase phase, double delta)
        {
            // Handles single-tap responses. A correct tap advances to the next span and records a
            // zero-length span with missedStart false. The reminder phase only sets showReminder.
            // The end of the window advances and records a missed span outside frtMode. Too-early
            // and no-more-spans taps return shouldStopReason false and no span, except in frtMode.
            MartTapEvaluation evaluation;
            bool shouldStopReason = false;
            MartSpanState maybeNewSpan = null;
            switch (phase)
            {
                case MartEvalPhase.InputButNoMoreSpans:
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.TappedButNoMoreSpansForButton, 
                    };
                    // In frtMode the stray tap still closes the response, as a zero-length span
                    // flagged missedStart.
                    if (frtMode)
                    {
                        // if the user has responded once to a single response button, that response
                        // is recorded, and that's it, the button is complete.
                        shouldStopReason = true;
                        maybeNewSpan = new MartSpanState
                        {
                            startTimeInTrial = timeInTrial,
                            startTimeInAudioClip = timeInAudioClip,
                            endTimeInTrial = timeInTrial,
                            endTimeInAudioClip = timeInAudioClip,
                            currentlyActive = false,
                            missedStart = true,
                            buttonId = responseDefinition.button
                        };
                    }
                    break;
                case MartEvalPhase.InputTooEarly:
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.TooEarlyToTap,
                        deltaTimeFromCorrectTime = delta
                    };
                    if (frtMode)
                    {
                        // if the user has responded once to a single response button, that response
                        // is recorded, and that's it, the button is complete.
                        shouldStopReason = true;
                        maybeNewSpan = new MartSpanState
                        {
                            startTimeInTrial = timeInTrial,
                            startTimeInAudioClip = timeInAudioClip,
                            endTimeInTrial = timeInTrial,
                            endTimeInAudioClip = timeInAudioClip,
                            currentlyActive = false,
                            missedStart = true,
                            buttonId = responseDefinition.button
                        };
                    }
                    break;
                case MartEvalPhase.InputCorrectlyBeforeReminder:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.CorrectlyTappedBeforeReminder,
                        deltaTimeFromCorrectTime = delta
                    };
                    // Advancing also clears showReminder, so GetDeadline next points at the
                    // following span's reminder time.
                    AdvanceButtonStateToNextSpan(buttonState);
                    maybeNewSpan = new MartSpanState
                    {
                        startTimeInTrial = timeInTrial,
                        startTimeInAudioClip = timeInAudioClip,
                        endTimeInTrial = timeInTrial,
                        endTimeInAudioClip = timeInAudioClip,
                        currentlyActive = false,
                        missedStart = false,
                        buttonId = responseDefinition.button
                    };
                    break;
                case MartEvalPhase.AutoReminderTimeReached:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.ShowReminderTap,
                    };
                    // With showReminder set, GetDeadline moves from startInputReminderTime to
                    // startInputDeadline. The next tick therefore becomes AutoResponseWindowEnded.
                    buttonState.showReminder = true;
                    break;
                case MartEvalPhase.InputCorrectlyAfterReminder:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.CorrectlyTappedAfterReminder,
                        deltaTimeFromCorrectTime = delta
                    };
                    AdvanceButtonStateToNextSpan(buttonState);
                    maybeNewSpan = new MartSpanState
                    {
                        startTimeInTrial = timeInTrial,
                        startTimeInAudioClip = timeInAudioClip,
                        endTimeInTrial = timeInTrial,
                        endTimeInAudioClip = timeInAudioClip,
                        currentlyActive = false,
                        missedStart = false,
                        buttonId = responseDefinition.button
                    };
                    break;
                case MartEvalPhase.AutoResponseWindowEnded:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.MissedTap,
                    };
                    AdvanceButtonStateToNextSpan(buttonState);
                    // Outside frtMode a missed tap is logged as a zero-length span with
                    // missedStart. In frtMode no span is recorded.
                    if (!frtMode)
                    {
                        maybeNewSpan = new MartSpanState
                        {
                            startTimeInTrial = timeInTrial,
                            startTimeInAudioClip = timeInAudioClip,
                            endTimeInTrial = timeInTrial,
                            endTimeInAudioClip = timeInAudioClip,
                            currentlyActive = false,
                            missedStart = true,
                            buttonId = responseDefinition.button
                        };
                    }
                    break;
                case MartEvalPhase.InputTooLate:
                    // Only logs a warning and reports UpdatedDeadlines. It does not stop, and it
                    // leaves the state unchanged.
                    Debug.LogWarning("This should not be reached. When response window ends, should auto advance to next span.");
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines
                    };
                    break;
                default:
                    throw new NotImplementedException();
            }

            return (evaluation, shouldStopReason, maybeNewSpan);
        }

        (MartTapEvaluation evaluation, bool shouldStopReason, MartSpanState maybeNewSpan) GetStartSpanEvaluation(MartEvalPhase phase, double delta)
        {
            // Handles timed responses while the button is not active. A correct start sets
            // isActive, clears the reminder and returns an open span (currentlyActive true, end
            // times equal to start). The span index advances only when the end is evaluated or the
            // start window is missed. The end-span branches later close whatever span is passed in
            // as activeSpan.
            MartTapEvaluation evaluation;
            bool shouldStopReason = false;
            MartSpanState maybeNewSpan = null;
            switch (phase)
            {
                case MartEvalPhase.InputButNoMoreSpans:
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.StartedSpanButNoMoreSpansForButton,
                    };
                    // In frtMode, even with no spans left, a press opens an active span flagged
                    // missedStart.
                    if (frtMode)
                    {
                        shouldStopReason = true;
                        buttonState.isActive = true;
                        buttonState.showReminder = false;
                        maybeNewSpan = new MartSpanState
                        {
                            startTimeInTrial = timeInTrial,
                            startTimeInAudioClip = timeInAudioClip,
                            endTimeInTrial = timeInTrial,
                            endTimeInAudioClip = timeInAudioClip,
                            currentlyActive = true,
                            missedStart = true,
                            buttonId = responseDefinition.button
                        };
                    }
                    break;
                case MartEvalPhase.InputTooEarly:
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.TooEarlyToStartSpan,
                        deltaTimeFromCorrectTime = delta
                    };
                    // Same as above for a press before startTime. Outside frtMode an early press
                    // changes nothing and returns shouldStopReason false.
                    if (frtMode)
                    {
                        shouldStopReason = true;
                        buttonState.isActive = true;
                        buttonState.showReminder = false;
                        
                        maybeNewSpan = new MartSpanState
                        {
                            startTimeInTrial = timeInTrial,
                            startTimeInAudioClip = timeInAudioClip,
                            endTimeInTrial = timeInTrial,
                            endTimeInAudioClip = timeInAudioClip,
                            currentlyActive = true,
                            missedStart = true,
                            buttonId = responseDefinition.button
                        };
                    }
                    break;
                case MartEvalPhase.InputCorrectlyBeforeReminder:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.CorrectlyStartedSpanBeforeReminder,
                        deltaTimeFromCorrectTime = delta
                    };
                    buttonState.isActive = true;
                    buttonState.showReminder = false;
                    
                    maybeNewSpan = new MartSpanState
                    {
                        startTimeInTrial = timeInTrial,
                        startTimeInAudioClip = timeInAudioClip,
                        endTimeInTrial = timeInTrial,
                        endTimeInAudioClip = timeInAudioClip,
                        currentlyActive = true,
                        missedStart = false,
                        buttonId = responseDefinition.button
                    };
                    break;
                case MartEvalPhase.AutoReminderTimeReached:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.ShowReminderStartSpan,
                    };
                    // Sets the flag that makes GetDeadline return startInputDeadline, so the next
                    // tick ends the window.
                    buttonState.showReminder = true;
                    break;
                case MartEvalPhase.InputCorrectlyAfterReminder:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.CorrectlyStartedSpanAfterReminder,
                        deltaTimeFromCorrectTime = delta
                    };
                    buttonState.isActive = true;
                    buttonState.showReminder = false;
                    
                    maybeNewSpan = new MartSpanState
                    {
                        startTimeInTrial = timeInTrial,
                        startTimeInAudioClip = timeInAudioClip,
                        endTimeInTrial = timeInTrial,
                        endTimeInAudioClip = timeInAudioClip,
                        currentlyActive = true,
                        missedStart = false,
                        buttonId = responseDefinition.button
                    };
                    break;
                case MartEvalPhase.AutoResponseWindowEnded:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.MissedStartSpan,
                    };
                    // A missed start skips the end phase entirely. The button goes straight to the
                    // next span's start thresholds.
                    AdvanceButtonStateToNextSpan(buttonState);
                    if (!frtMode)
                    {
                        maybeNewSpan = new MartSpanState
                        {
                            startTimeInTrial = timeInTrial,
                            startTimeInAudioClip = timeInAudioClip,
                            endTimeInTrial = timeInTrial,
                            endTimeInAudioClip = timeInAudioClip,
                            currentlyActive = false,
                            missedStart = true,
                            buttonId = responseDefinition.button
                        };
                    }
                    break;
                case MartEvalPhase.InputTooLate:
                    Debug.LogWarning("This should not be reached! Deadline should be reached instead and auto complete the open span.");
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines
                    };
                    break;
                default:
                    throw new NotImplementedException();
            }

            return (evaluation, shouldStopReason, maybeNewSpan);
        }

        (MartTapEvaluation evaluation, bool shouldStopReason, MartSpanState maybeNewSpan) GetEndSpanEvaluation(MartEvalPhase phase, double delta)
        {
            // Handles timed responses while a span is open. It never returns a new span. Instead
            // it closes activeSpan in place, setting endTimeInTrial, currentlyActive and
            // missedEnd, while endTimeInAudioClip keeps its value from the start. Outside frtMode,
            // an early or correct end sets hasCompletedPartialSpan instead of advancing. The span
            // then advances at the end-reminder tick in Evaluate, and the target button may extend
            // it before that.
            MartTapEvaluation evaluation;
            bool shouldStopReason = false;
            MartSpanState maybeNewSpan = null;
            switch (phase)
            {
                case MartEvalPhase.InputButNoMoreSpans:
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.EndedSpanButNoMoreSpansForButton,
                    };
                    if (frtMode)
                    {
                        shouldStopReason = true;
                        buttonState.isActive = false;
                        // Closes the open span as missedEnd, but only in frtMode. Otherwise the
                        // evaluation is returned with shouldStopReason false.
                        if (activeSpan != null)
                        {
                            activeSpan.endTimeInTrial = timeInTrial;
                            activeSpan.missedEnd = true;
                            activeSpan.currentlyActive = false;
                        }
                    }
                    break;
                case MartEvalPhase.AutoReminderTimeReached:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.ShowReminderEndSpan,
                    };
                    buttonState.showReminder = true;
                    break;
                
                
                // A release before endTime still ends the span, but it is flagged missedEnd. In
                // frtMode neither flag nor count changes, so GetDeadline returns this span's start
                // thresholds again.
                case MartEvalPhase.InputTooEarly:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.EndedSpanEarly,
                        deltaTimeFromCorrectTime = delta
                    };
                    buttonState.isActive = false;
                    buttonState.showReminder = false;
                    if (activeSpan != null)
                    {
                        activeSpan.endTimeInTrial = timeInTrial;
                        activeSpan.currentlyActive = false;
                        activeSpan.missedEnd = true;
                    }

                    if (!frtMode)
                    {
                        buttonState.hasCompletedPartialSpan = true;
                    }
                    break;
                
                case MartEvalPhase.InputCorrectlyBeforeReminder:
                case MartEvalPhase.InputCorrectlyAfterReminder:
                    shouldStopReason = true;
                    evaluation = new MartTapEvaluation()
                    {
                        outcome =  phase == MartEvalPhase.InputCorrectlyBeforeReminder ? 
                            ButtonTapEvaluationOutcome.EndedSpanCorrectlyBeforeReminder : 
                            ButtonTapEvaluationOutcome.EndedSpanCorrectlyAfterReminder,
                        deltaTimeFromCorrectTime = delta
                    };
                    
                    buttonState.isActive = false;
                    buttonState.showReminder = false;
                    if (activeSpan != null)
                    {
                        activeSpan.endTimeInTrial = timeInTrial;
                        activeSpan.currentlyActive = false;
                        activeSpan.missedEnd = false;
                    }

                    // Outside frtMode the span stays current so it can still be extended. In
                    // frtMode it is finished at once.
                    if (!frtMode)
                    {
                        buttonState.hasCompletedPartialSpan = true;
                    }
                    else
                    {
                        AdvanceButtonStateToNextSpan(buttonState);
                    }
                    break;
                
                case MartEvalPhase.AutoResponseWindowEnded:
                    // Outside frtMode this force-ends the open span at its endInputDeadline and
                    // advances. In frtMode it logs a warning and reports UpdatedDeadlines, with
                    // shouldStopReason set.
                    if (!frtMode)
                    {
                        shouldStopReason = true;
                        evaluation = new MartTapEvaluation()
                        {
                            outcome = ButtonTapEvaluationOutcome.MissedEndSpanAutoEnded,
                        };
                        AdvanceButtonStateToNextSpan(buttonState);
                        if (activeSpan != null)
                        {
                            activeSpan.endTimeInTrial = timeInTrial;
                            activeSpan.currentlyActive = false;
                            activeSpan.missedEnd = true;
                        }
                    }
                    else
                    {
                        Debug.LogWarning("This should not be reached, should not have partial span in FRT mode");
                        shouldStopReason = true;
                        evaluation = new MartTapEvaluation()
                        {
                            outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines
                        };
                    }
                    break;
                
                
                // In frtMode there is no end deadline (GetDeadline returns 1e+9), so a release
                // after endInputDeadline lands here. It closes the span as EndedSpanLate and
                // advances. Outside frtMode it only logs a warning and does not stop.
                case MartEvalPhase.InputTooLate:
                    if (!frtMode)
                    {
                        Debug.LogWarning("This should not be reached, should have advanced to the next span when deadline was reached.");
                        evaluation = new MartTapEvaluation()
                        {
                            outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines
                        };
                    }
                    else
                    {
                        shouldStopReason = true;
                        evaluation = new MartTapEvaluation()
                        {
                            outcome = ButtonTapEvaluationOutcome.EndedSpanLate,
                            deltaTimeFromCorrectTime = delta
                        };
                        if (activeSpan != null)
                        {
                            activeSpan.endTimeInTrial = timeInTrial;
                            activeSpan.currentlyActive = false;
                            activeSpan.missedEnd = true;
                        }
                        AdvanceButtonStateToNextSpan(buttonState);
                    }
                    break;
                default:
                    throw new NotImplementedException();
            }

            return (evaluation, shouldStopReason, maybeNewSpan);
        }

        (MartTapEvaluation evaluation, bool shouldStopReason, MartSpanState maybeNewSpan) GetExtendedPartialSpanEval(bool early, double delta)
        {
            // Used when the target button is pressed again after a partial span ended, before the
            // span advanced. The open span's end moves to now. Pressing before spanDef.endTime
            // counts as missedEnd. Example: endTime 10.0, press at 9.5 gives
            // EndedExtendedPartialSpanEarly with delta -0.5. The button state is untouched.
            MartTapEvaluation evaluation = new MartTapEvaluation();
            evaluation.outcome = early ? ButtonTapEvaluationOutcome.EndedExtendedPartialSpanEarly : ButtonTapEvaluationOutcome.EndedExtendedPartialSpanLate;
            evaluation.deltaTimeFromCorrectTime = delta;
            if (activeSpan != null)
            {
                activeSpan.endTimeInTrial = timeInTrial;
                activeSpan.currentlyActive = false;
                activeSpan.missedEnd = early;
            }
            // should stop
            return (evaluation, true, null);
        }
        
        /// <summary>
        /// RequestInitialDeadlines returns before any state is read. With every span used up, any
        /// entry type takes the no-more-spans route with delta 0, chosen by tap, inactive or
        /// active. Otherwise the phase comes from the current span, spans[numSpansCompleted]. A
        /// press from a non-target button while a partial span is pending only reports
        /// UpdatedDeadlines, without stopping.
        /// </summary>
        public (MartTapEvaluation evaluation, bool shouldStopReason, MartSpanState maybeNewSpan) Evaluate()
        {
            // given responseEntryType and timing and current *running* span state, for a response button, compute the outcome.
            if (responseEntryType == CyvetiaMartResponseOutput.EntryType.RequestInitialDeadlines)
            {
                return
                (
                    new MartTapEvaluation()
                    {
                        outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines,
                    }, 
                    true,
                    null
                );
            }
            int numSpansCompleted = buttonState.numSpansCompleted;

            bool shouldStopReason = false;
            MartTapEvaluation evaluation;

            MartSpanState maybeNewSpan = null;
            if (numSpansCompleted >= responseDefinition.spans.Count)
            {
                if (responseDefinition.isTapResponse)
                {
                    (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.InputButNoMoreSpans, 0);
                }
                else if (!buttonState.isActive)
                {
                    (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.InputButNoMoreSpans, 0);
                }
                else
                {
                    (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.InputButNoMoreSpans, 0);
                }

            }
            else
            {
                MARTTrialResponseSpanDefinition spanDef = responseDefinition.spans[numSpansCompleted];
                switch (responseEntryType)
                {
                    // Cannot be reached, because this entry type already returned above.
                    case CyvetiaMartResponseOutput.EntryType.RequestInitialDeadlines:
                        throw new NotImplementedException();
                    // default every-frame updates without user button presses to check for deadlines:
                    case CyvetiaMartResponseOutput.EntryType.DeadlineReachedNoAction:
                        // A tick earlier than GetDeadline changes nothing and does not stop. On a
                        // valid tick, the first one (reminder not yet shown) yields the reminder
                        // phase, and the second yields the end of the window.
                        if (timeInAudioClip < GetDeadline(buttonState, responseDefinition, frtMode))
                        {
                            Debug.LogWarning("This should not be reached. Deadlines are wrong or not respected by the task?");
                            evaluation = new MartTapEvaluation()
                            {
                                outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines,
                            };
                        } 
                        else if (responseDefinition.isTapResponse)
                        {
                            // Positive means late: startTime 2.0 with a tick at 3.5 gives a delta
                            // of 1.5.
                            double delta = timeInAudioClip - spanDef.startTime;
                            if (!buttonState.showReminder)
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.AutoReminderTimeReached, delta);
                            }
                            else
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.AutoResponseWindowEnded, delta);
                            }
                        }
                        else if (!buttonState.isActive && !buttonState.hasCompletedPartialSpan)
                        {
                            double delta = timeInAudioClip - spanDef.startTime;
                            if (!buttonState.showReminder)
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.AutoReminderTimeReached, delta);
                            }
                            else
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.AutoResponseWindowEnded, delta);
                            }
                        }
                        else
                        {
                            // this should occur if buttonState is active:
                            if (buttonState.isActive)
                            {
                                double delta = timeInAudioClip - spanDef.startTime;
                                if (!buttonState.showReminder)
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.AutoReminderTimeReached, delta);
                                }
                                else
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.AutoResponseWindowEnded, delta);
                                }
                            }
                            else
                            {
                                // A partial span ended and nobody extended it before the
                                // end-reminder time. The span advances silently and reports
                                // UpdatedDeadlines.
                                shouldStopReason = true;
                                evaluation = new MartTapEvaluation()
                                {
                                    outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines
                                };
                                AdvanceButtonStateToNextSpan(buttonState);
                            }
                        }
                        break;
                    // user has tapped button:
                    case CyvetiaMartResponseOutput.EntryType.UserButtonPress:
                        // tap:
                        if (responseDefinition.isTapResponse)
                        {
                            // deltas are compared *backwards* to each other: the target time is subtracted from the actual time
                            double delta = timeInAudioClip - spanDef.startTime;
                            // The checks run in order. Example: startTime 2.0, reminder 3.0,
                            // deadline 5.0. A press at 1.8 is too early (delta -0.2), 2.5 is
                            // before the reminder, 4.0 is after the reminder, and 5.0 is too late.
                            if (timeInAudioClip < spanDef.startTime)
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.InputTooEarly, delta);
                            } 
                            else if (timeInAudioClip < spanDef.startInputReminderTime)
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.InputCorrectlyBeforeReminder, delta);
                            } 
                            else if (timeInAudioClip < spanDef.startInputDeadline)
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.InputCorrectlyAfterReminder, delta);
                            }
                            else
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetTapEvaluation(MartEvalPhase.InputTooLate, delta);
                            }
                        } 
                        else if (!buttonState.isActive)
                        {
                            // timed response, not currently active:
                            if (!buttonState.hasCompletedPartialSpan)
                            {
                                // currently not active, not started yet to end a partial span:
                                // start span:
                                double delta = timeInAudioClip - spanDef.startTime;
                                // Same start thresholds and order as the tap case, but routed to
                                // the start-span helper.
                                if (timeInAudioClip < spanDef.startTime)
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.InputTooEarly, delta);
                                } 
                                else if (timeInAudioClip < spanDef.startInputReminderTime)
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.InputCorrectlyBeforeReminder, delta);
                                } 
                                else if (timeInAudioClip < spanDef.startInputDeadline)
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.InputCorrectlyAfterReminder, delta);
                                }
                                else
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetStartSpanEvaluation(MartEvalPhase.InputTooLate, delta);
                                }
                            } 
                            else if (isTargetButton)
                            {
                                // currently not active but has partial spans: allowed to start the most recent partial span late:
                                double delta = timeInAudioClip - spanDef.endTime;
                                (evaluation, shouldStopReason, maybeNewSpan) = GetExtendedPartialSpanEval(timeInAudioClip < spanDef.endTime, delta);
                            }
                            else
                            {
                                // is partial span, is not the target button: update the target reminders:
                                // evaluate:
                                evaluation = new MartTapEvaluation()
                                {
                                    outcome = ButtonTapEvaluationOutcome.UpdatedDeadlines
                                };
                            }
                        }
                        else
                        {
                            // is currently actively ending a span: 
                            // end span:
                            double delta = timeInAudioClip - spanDef.endTime;
                            // endInputDeadline is tested first, so any press at or past it is too
                            // late. Example: endTime 8.0, reminder 9.0, deadline 10.0. A press at
                            // 7.5 is early (delta -0.5), 8.4 is before the reminder, 9.5 is after
                            // it, and 10.2 is too late.
                            if (timeInAudioClip < spanDef.endInputDeadline)
                            {
                                if (timeInAudioClip < spanDef.endTime)
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.InputTooEarly, delta);
                                } 
                                else if (timeInAudioClip < spanDef.endInputReminderTime)
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.InputCorrectlyBeforeReminder, delta);
                                } 
                                else
                                {
                                    (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.InputCorrectlyAfterReminder, delta);
                                }
                            } 
                            else
                            {
                                (evaluation, shouldStopReason, maybeNewSpan) = GetEndSpanEvaluation(MartEvalPhase.InputTooLate, delta);
                            }
                        }
                        break;
                    // Any other entry type is rejected.
                    default:
                        throw new NotImplementedException();
                }
            }

            return (evaluation, shouldStopReason, maybeNewSpan);
        }

        /// <summary>
        /// Clears every per-span flag so that Evaluate and GetDeadline begin the next span at its
        /// start thresholds. Once numSpansCompleted reaches spans.Count, later calls take the
        /// no-more-spans route.
        /// </summary>
        static void AdvanceButtonStateToNextSpan(MartResponseButtonState buttonState)
        {
            buttonState.numSpansCompleted++;
            buttonState.showReminder = false;
            buttonState.isActive = false;
            buttonState.hasCompletedPartialSpan = false;
        }

        /// <summary>
        /// Mirrors Evaluate's branch choice so that a tick at the returned clip time maps to the
        /// reminder phase first and the end of the window second. 1e+9 acts as "no deadline" when
        /// spans are used up, or for a started timed button in freeResponseMode. Example: reminder
        /// 3.0, deadline 5.0 gives 3.0 first, then 5.0 after the reminder tick sets showReminder.
        /// </summary>
        public static double GetDeadline(MartResponseButtonState buttonState, MARTTrialResponseDefinition responseDefinition, bool freeResponseMode)
        {
            int numSpansCompleted = buttonState.numSpansCompleted;
            if (numSpansCompleted >= responseDefinition.spans.Count)
            {
                return 1e+9;
            }

            MARTTrialResponseSpanDefinition spanDef = responseDefinition.spans[numSpansCompleted];
            if (responseDefinition.isTapResponse)
            {
                return !buttonState.showReminder ? spanDef.startInputReminderTime : spanDef.startInputDeadline;
            }

            // Tap responses and unstarted timed spans use the start thresholds. An active or
            // partially completed span uses the end thresholds.
            if (!buttonState.isActive && !buttonState.hasCompletedPartialSpan)
            {
                return !buttonState.showReminder ? spanDef.startInputReminderTime : spanDef.startInputDeadline;
            }

            if (!freeResponseMode)
                return !buttonState.showReminder ? spanDef.endInputReminderTime : spanDef.endInputDeadline;
            else
                return 1e+9;
        }
    }

    

    // Evaluation results for a given timestep and set of inputs, for a given part of task (single response,
    // serial multiple response, or parallel multiple response).
    public class MARTTaskTrialEvaluatorOutput
    {
        
        /// <summary>
        /// The evaluations produced for this timestep.
        /// </summary>
        public List<MartTapEvaluation> evaluations;
        
        // for the button states that are currently being ticked, what the current state is.
        public List<MartResponseButtonState> finalButtonState;
        // the next response deadline per button the task is waiting for (used to check what next timestep to check for).
        public List<double> nextResponseDeadlinePerButton;
        // a set of "all previously completed spans, plus the current in-progress span (if any)" for data write logging.
        public List<MartSpanState> resultSpans;

        /// <summary>
        /// Tells whether isOverallCorrect below carries a result for this output.
        /// </summary>
        public bool isSingleResponseTrial;
        // for single response:
        public bool isOverallCorrect;
    }
}
