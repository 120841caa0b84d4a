/*
 * Runs a progression screen that lists a session's steps and chains feedback panels. Initialize
 * makes one step widget per distinct presentation id in the configured session and adds the button
 * listeners. Show then either highlights the current step and reveals the screen, or, when the
 * saved state marks the session completed, at once submits -1. The level choice goes out through a
 * one-shot callback, while each feedback flow ends in a shared callback. Every panel scales in and
 * out through coroutines that set a shared isAnimating flag, so the click handlers ignore input
 * while it is set.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Utility;
using CoreTutorial;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Tobii.Research;
using UnityEngine.Events;

namespace ADHD.Progression.UI
{
    public class ProgressionUIManager : MonoBehaviour
    {
        [SerializeField] private Image backgroundImage;
        [SerializeField] private Button nextButton;

        [SerializeField] private ProgressionStepWidget widgetPrefab;
        [SerializeField] private Transform widgetContainer;

        [Header("Feedback")]

        [SerializeField] private DorbeDex.Feedback.FeedbacksManager endStageFeedback;
        [SerializeField] private DorbeDex.Feedback.FeedbacksManager sessionFeedback;
        [SerializeField] private ProgressionSessionProgressWidget sessionProgress;
        [SerializeField] private float feedbackScale;

        [Header("Lerner UI")] 
        [SerializeField] private LernerUIImageController lernerUiImageController;
        
        [Header("Placeholder Animations")]

        [SerializeField] private AnimationCurve animationCurve;
        [SerializeField] private float animationDuration;

        /// <summary>
        /// Replaced by each Initialize and Show call; ShowSessionProgress and OnNextButtonClicked
        /// read whichever config was stored last.
        /// </summary>
        private ProgressionUIConfig config;

        private List<ProgressionStepWidget> widgets = new List<ProgressionStepWidget>();

        /// <summary>
        /// Set by Show and consumed once by SubmitSelection.
        /// </summary>
        private Action<int> levelSelectCallback;
        /// <summary>
        /// Shared by the end-stage and session feedback flows, so a second Show*Feedback call
        /// replaces the earlier callback.
        /// </summary>
        private Action feedbackCallback;

        /// <summary>
        /// True while AnimateIn or AnimateOut is running; the button handlers return early while it
        /// is set.
        /// </summary>
        private bool isAnimating = false;

        #region Public functions

        /// <summary>
        /// Hides every panel first, so nothing is visible until Show or a feedback call turns parts
        /// back on.
        /// </summary>
        public void Initialize(ProgressionUIConfig config)
        {
            this.config = config;

            backgroundImage.gameObject.SetActive(false);
            endStageFeedback.gameObject.SetActive(false);
            sessionFeedback.gameObject.SetActive(false);
            widgetContainer.gameObject.SetActive(false);
            nextButton.gameObject.SetActive(false);

            nextButton.onClick.AddListener(OnNextButtonClicked);

            var desiredSession = config.progressionScheme.GetSession(config.progressionSessionId);

            // Widgets

            var widgetPresentationIds = new HashSet<string>();

            // Collects the session's presentation ids into a HashSet, so steps with ids A, B, A
            // give two widgets, A and B, in the set's enumeration order.
            for (int i = 0; i < desiredSession.steps.Count; i++)
            {
                var desiredStep = config.progressionScheme.GetStep(desiredSession.id, i);
                widgetPresentationIds.Add(desiredStep.presentationId);
            }
            
            // Create all necessary widgets, niot any more than needed
            
            ClearWidgets();
            // The ClearWidgets call above destroys widgets from an earlier Initialize, so calling
            // it again does not stack duplicates.
            foreach (var presentationId in widgetPresentationIds)
            {
                var widget = Instantiate(widgetPrefab, widgetContainer);
                widget.Setup(presentationId);
                widgets.Add(widget);
            }
            
            // Feedback

            endStageFeedback.gameObject.SetActive(false);
            // Each panel's button goes to its own Done handler, which closes that panel and moves
            // the flow on.
            endStageFeedback.AddButtonListener(OnEndStageFeedbackDone);

            sessionFeedback.gameObject.SetActive(false);
            sessionFeedback.AddButtonListener(OnSessionFeedbackDone);

            sessionProgress.gameObject.SetActive(false);
            sessionProgress.AddButtonListener(OnSessionProgressDone);
        }

        // Pass in the saved state so that changes from feedback (like score change)
        // get reflected when we show the UI again, as feedback doesnt auto update the saved state

        public void Show(ProgressionUIConfig config, Action<int> callback)
        {
            this.config = config;
            this.levelSelectCallback = callback;

            // A completed session skips the step list and takes the quit path below.
            var isLastStep = config.savedState.IsSessionCompleted(config.progressionSessionId);

            if (!isLastStep)
            {
                backgroundImage.gameObject.SetActive(true);
                endStageFeedback.gameObject.SetActive(false);
                sessionFeedback.gameObject.SetActive(false);
                widgetContainer.gameObject.SetActive(true);
                nextButton.gameObject.SetActive(true);

                var selectedStep = config.savedState.GetCurrentStepForSession(config.progressionSessionId);

                for (int i = 0; i < widgets.Count; i++)
                {
                    // The first argument is always false; the second highlights the widget whose
                    // presentation id matches the current step, so steps sharing an id light the
                    // same widget.
                    widgets[i].SetState(false, widgets[i].PresentationId == selectedStep.presentationId);
                }

                // The step container grows to scale 1, while the feedback panels use
                // feedbackScale.
                StartCoroutine(AnimateIn(widgetContainer.gameObject, 1));
                
                lernerUiImageController.SendMessageToLerner("show");
            }
            else
            {
                backgroundImage.gameObject.SetActive(true);
                endStageFeedback.gameObject.SetActive(false);
                sessionFeedback.gameObject.SetActive(false);
                widgetContainer.gameObject.SetActive(false);
                nextButton.gameObject.SetActive(false);
                
                lernerUiImageController.SendMessageToLerner("show");

                Debug.Log("Progression complete, quitting");
                // Passes -1 to the callback stored just above, so the caller gets the quit result
                // during this Show call.
                SelectQuit();
            }
        }

        /// <summary>
        /// Hides the learner image at once, but deactivates the panels only after the container has
        /// shrunk, and only then calls back.
        /// </summary>
        public void Minimize(Action callback)
        {
            lernerUiImageController.SendMessageToLerner("hide");
            StartCoroutine(AnimateOut(widgetContainer.gameObject, 1, () =>
            {
                backgroundImage.gameObject.SetActive(false);
                endStageFeedback.gameObject.SetActive(false);
                sessionFeedback.gameObject.SetActive(false);
                widgetContainer.gameObject.SetActive(false);
                nextButton.gameObject.SetActive(false);
                
                callback();
            }));
        }

        /// <summary>
        /// stageCount and maxStageCount go straight to SetProgress, for example 2 and 5 for the
        /// second of five stages.
        /// </summary>
        public void ShowEndStageFeedback(ProgressionFeedbackData feedbackData,
            int stageCount, int maxStageCount,
            Action callback)
        {
            this.feedbackCallback = callback;

            endStageFeedback.gameObject.SetActive(true);

            endStageFeedback.ResetState();
            // Adds a single row for this stage, passing null and -1 for the two slots this panel
            // does not use.
            endStageFeedback.AddRow(feedbackData.sectionLabel, feedbackData.itemsLabel, feedbackData.scoreLabel,
                feedbackData.itemsValueText, feedbackData.scoreValueText, null, -1, feedbackData.collectedItemVariant);
            endStageFeedback.SetProgress(stageCount, maxStageCount);
            
            StartCoroutine(AnimateIn(endStageFeedback.gameObject, feedbackScale));
        }

        private void OnEndStageFeedbackDone()
        {
            if (isAnimating)
            {
                return;
            }
            
            // Shrinking the panel hands control back to the caller through feedbackCallback once
            // the animation ends.
            StartCoroutine(AnimateOut(endStageFeedback.gameObject, feedbackScale, feedbackCallback));
        }

        /// <summary>
        /// Adds one row per cumulative entry with an empty section label; an empty list shows the
        /// panel with no rows.
        /// </summary>
        public void ShowSessionFeedback(List<ProgressionFeedbackCumulativeData> cumulativeDatas, Action callback)
        {
            this.feedbackCallback = callback;

            sessionFeedback.gameObject.SetActive(true);

            sessionFeedback.ResetState();
            foreach (var feedbackData in cumulativeDatas)
            {
                sessionFeedback.AddRow("", feedbackData.itemsLabel, feedbackData.scoreLabel,
                    feedbackData.itemsValueText, feedbackData.scoreValueText, null, -1, feedbackData.collectedItemVariant);
            }

            StartCoroutine(AnimateIn(sessionFeedback.gameObject, feedbackScale));
        }

        private void OnSessionFeedbackDone()
        {
            if (isAnimating)
            {
                return;
            }
            
            // Does not call feedbackCallback here; it chains into ShowSessionProgress, and the
            // callback runs only after that panel closes.
            StartCoroutine(AnimateOut(sessionFeedback.gameObject, feedbackScale, ShowSessionProgress));
        }

        private void ShowSessionProgress()
        {
            sessionProgress.ResetState();
            // Session numbers come from the config stored by the last Initialize or Show.
            sessionProgress.SetProgress(config.progressCurSessionNumber, config.progressMaxSessionNumber);

            StartCoroutine(AnimateIn(sessionProgress.gameObject, feedbackScale));
        }

        private void OnSessionProgressDone()
        {
            if (isAnimating)
            {
                return;
            }
            
            StartCoroutine(AnimateOut(sessionProgress.gameObject, feedbackScale, feedbackCallback));
        }

        #endregion Public functions

        #region Local functions

        /// <summary>
        /// Scale is Lerp(0, scale, curve(t / animationDuration)); with scale 0.8 and a curve value
        /// of 0.5 halfway through, the target is at 0.4. Mathf.Lerp clamps its factor, so curve
        /// values above 1 hold the target at full scale. The final Evaluate(1) snaps the target to
        /// its end size in case the last tick stops short.
        /// </summary>
        private IEnumerator AnimateIn(GameObject target, float scale, Action callback = null)
        {
            this.isAnimating = true;
            
            target.gameObject.SetActive(true);
            target.transform.localScale = Mathf.Lerp(0, scale, animationCurve.Evaluate(0)) * Vector3.one;

            yield return CoroutineUtility.TimedCoroutineForwardTime(animationDuration,
                (t) =>
                {
                    target.transform.localScale = Mathf.Lerp(0, scale, animationCurve.Evaluate(t / animationDuration)) *
                                                  Vector3.one;
                }, () =>
                {
                });
            
            target.transform.localScale = Mathf.Lerp(0, scale, animationCurve.Evaluate(1)) * Vector3.one;
            
            this.isAnimating = false;
            
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Mirrors AnimateIn by evaluating the curve at 1 - t / animationDuration, then deactivates
        /// the target before running the callback.
        /// </summary>
        private IEnumerator AnimateOut(GameObject target, float scale, Action callback = null)
        {
            this.isAnimating = true;
            
            target.transform.localScale = Mathf.Lerp(0, scale, animationCurve.Evaluate(1)) * Vector3.one;

            yield return CoroutineUtility.TimedCoroutineForwardTime(animationDuration,
                (t) =>
                {
                    target.transform.localScale = Mathf.Lerp(0, scale,
                        animationCurve.Evaluate((1 - t / animationDuration))) * Vector3.one;
                }, () =>
                {
                });
            target.transform.localScale = Mathf.Lerp(0, scale, animationCurve.Evaluate(0)) * Vector3.one;
            target.gameObject.SetActive(false);
            
            this.isAnimating = false;
            
            if (callback != null)
            {
                callback();
            }
        }

        /// <summary>
        /// Unity's Destroy takes effect at the end of the frame, but the list is emptied at once,
        /// so it holds only the widgets made afterwards.
        /// </summary>
        private void ClearWidgets()
        {
            foreach (var widget in widgets)
            {
                Destroy(widget.gameObject);
            }

            widgets.Clear();

        }

        #endregion Local functions

        #region UI callbacks

        private void OnNextButtonClicked()
        {
            if (isAnimating)
            {
                return;
            }
            
            // Submits the saved current step index for the session, not a widget index.
            SubmitSelection(config.savedState.GetCurrentStepIndexForSession(config.progressionSessionId));
            
        }

        private void SelectQuit()
        {
            SubmitSelection(-1);
        }
        
        /// <summary>
        /// Copies and clears the callback before invoking it, so repeated clicks do nothing until
        /// the next Show supplies a new one, and a callback that calls Show again keeps its new
        /// callback.
        /// </summary>
        private void SubmitSelection(int stepIndex)
        {
            var callback = this.levelSelectCallback;
            this.levelSelectCallback = null;

            if (callback == null)
            {
                return;
            }

            callback(stepIndex);
        }

        #endregion UI callbacks
    }
}
