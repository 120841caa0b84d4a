/*
 * Runs the navigation part of a trial. Present sets up the inputs, either buttons or a draggable,
 * and starts the next shared nav stimulus in order. A coroutine waits for the stimulus's appear
 * time relative to CurrentTime, then shows one icon per expected direction. Each click or accepted
 * drop answers the first unanswered icon, and icons still open at the end of the window count as
 * no response. When every icon is done, the answers, stimulus index, appear time and response time
 * go to the callback registered by AddListeners. numNavStimHandled persists between Present calls,
 * so each call moves to the next stimulus.
 */
using RALNOFEN.Utility;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace GoNoGo {
    public class GoNoGoTaskViewNavGroup : MonoBehaviour {
        [Header("Stimulus")]
        [SerializeField] private GoNoGoTaskViewNavStim navStimulusPrefab;
        [SerializeField] private Transform navStimuliContainer;
        /// <summary>
        /// Indexed by (int)GoNoGoDirection.
        /// </summary>
        [SerializeField] private Sprite[] directionSprites;

        [Header("Response")]
        [SerializeField] private GoNoGoTaskResponseViewButton[] navButtons;
        [SerializeField] private Draggable draggable;
        /// <summary>
        /// A drop counts only if its closeness is strictly greater than this value.
        /// </summary>
        [SerializeField, Range(0, 1)] private float draggableClosenessThreshold = 0.5f;


        private GoNoGoTaskResponseViewConfig config;
        private List<GoNoGoNavigationStimulus> sharedNavStimuli;
        private List<GoNoGoTaskViewNavStim> navViewItems = new List<GoNoGoTaskViewNavStim>();
        private List<GoNoGoDirection> curDirAnswers = new List<GoNoGoDirection>();

        private Action<List<GoNoGoDirection>, int, double, double> responseCallback;
        private double appearTimeEpoch;
        /// <summary>
        /// Number of shared stimuli already dispatched. Nothing in this class resets it.
        /// </summary>
        private int numNavStimHandled;

        private bool canRespond;
        private GoNoGoNavigationStimulus activeNavStim; // null only when not anim nav stim
        private Coroutine activeNavCoroutine;
        /// <summary>
        /// Number of icons answered so far for activeNavStim. It also indexes the next icon to
        /// consume.
        /// </summary>
        private int curNumDirFinished;

        private void Awake() {
            for (int i = 0; i < navButtons.Length; i++) {
                // Each lambda gets its own copy of the index, because a for-loop variable is
                // shared by every iteration.
                int index = i;
                navButtons[index].AddListeners(() => OnDirectionClicked(index));
            }

            draggable.InitializeDraggable(OnDraggableDropped);
        }

        public void Present(GoNoGoTaskResponseViewConfig config) {
            this.config = config;
            sharedNavStimuli = config.ItemConfig.Trial.SharedNavStimuli;

            SetNavInputsVisibility();
            DispatchNewNavRoutine();
        }

        /// <summary> Hide everything related to navigation, but keep the object active (so coroutines can run) </summary>
        public void HideNavStimuli() {
            draggable.gameObject.SetActive(false);
            navButtons[(int)GoNoGoDirection.East].gameObject.SetActive(false);
            navButtons[(int)GoNoGoDirection.West].gameObject.SetActive(false);
            navButtons[(int)GoNoGoDirection.North].gameObject.SetActive(false);
            navButtons[(int)GoNoGoDirection.South].gameObject.SetActive(false);
        }

        // Utility

        private void SetNavInputsVisibility() {
            var navButtonLayout = config.NavButtonLayout;
            // In button mode, LeftRight shows West and East, UpDown shows North and South, and
            // UpDownLeftRight shows all four. Any other input method hides every button and shows
            // the draggable back at its home position.
            if (config.NavInputMethod == NavInputMethod.Button) {
                bool leftRightActive = navButtonLayout == NavButtonLayout.LeftRight || navButtonLayout == NavButtonLayout.UpDownLeftRight;
                navButtons[(int)GoNoGoDirection.West].gameObject.SetActive(leftRightActive);
                navButtons[(int)GoNoGoDirection.East].gameObject.SetActive(leftRightActive);

                bool upDownActive = navButtonLayout == NavButtonLayout.UpDown || navButtonLayout == NavButtonLayout.UpDownLeftRight;
                navButtons[(int)GoNoGoDirection.North].gameObject.SetActive(upDownActive);
                navButtons[(int)GoNoGoDirection.South].gameObject.SetActive(upDownActive);

                draggable.gameObject.SetActive(false);
            }
            else {
                for (int i = 0; i < navButtons.Length; i++) {
                    navButtons[i].gameObject.SetActive(false);
                }

                draggable.gameObject.SetActive(true);
                draggable.ReturnToHomeLocation();
            }
        }

        private void DispatchNewNavRoutine() {
            // If a stimulus is still being answered, its coroutine keeps running and this call
            // does nothing. The cleanup below therefore always starts with activeNavStim already
            // null.
            if (activeNavStim != null) return;

            // Clean up
            curDirAnswers.Clear();
            curNumDirFinished = 0;
            activeNavStim = null;
            canRespond = false;
            appearTimeEpoch = 0;

            if (activeNavCoroutine != null) {
                StopCoroutine(activeNavCoroutine);
                activeNavCoroutine = null;
            }

            // Once every stimulus is used, all icons are removed (count 0) and nothing new starts.
            if (numNavStimHandled >= sharedNavStimuli.Count) {
                CreateItemsInContainer(navStimulusPrefab, navStimuliContainer, navViewItems, 0);
                return;
            }

            activeNavStim = sharedNavStimuli[numNavStimHandled];
            numNavStimHandled++;
            activeNavCoroutine = StartCoroutine(AnimateNavStim(activeNavStim, config.ShowPerStimuliTimerBar));
        }

        private IEnumerator AnimateNavStim(GoNoGoNavigationStimulus navStim, bool showTimerBar) {
            // Resizes the icon list to the number of expected directions, reusing icons that
            // already exist.
            CreateItemsInContainer(navStimulusPrefab, navStimuliContainer, navViewItems, activeNavStim.Directions.Count);

            // Prepare items for animation
            for (int j = 0; j < navViewItems.Count; j++) {
                navViewItems[j].HideSprite();
                navViewItems[j].ClearTimer();
            }

            // Example: AppearTime 2, CurrentTime 0.5, ResponseDuration 1 waits 1.5 s and opens a
            // full 1 s window. AppearTime 1, CurrentTime 1.4 gives startTime -0.4, so the window
            // shrinks to 0.6.
            float duration = navStim.ResponseDuration;
            float startTime = navStim.AppearTime - config.CurrentTime;

            if (startTime >= 0) {
                yield return new WaitForSeconds(startTime);
            }
            else {
                duration += startTime;
            }

            appearTimeEpoch = Epoch.Time;

            // If the window has already closed, the icons stay hidden.
            if (duration > 0) {
                canRespond = true;

                // Ready for user input
                for (int j = 0; j < navViewItems.Count; j++) {
                    navViewItems[j].ShowSprite(directionSprites[(int)navStim.Directions[j]]);
                    // The bar drains the remaining window against the full ResponseDuration, so a
                    // late start shows a bar that is already partly empty.
                    if (showTimerBar)
                        navViewItems[j].StartTimer(duration, navStim.ResponseDuration);
                    else
                        navViewItems[j].ClearTimer();
                }

                yield return new WaitForSeconds(duration);
            }
            else {
                // The window has already closed, so every direction counts as a no-response.
                canRespond = true;
                int dirCount = navStim.Directions.Count;
                for (int j = 0; j < dirCount; j++) {
                    OnDirectionClicked(-1); // No response
                }
                yield break;
            }

            // Get out of responding state
            for (int j = 0; j < navViewItems.Count; j++) {
                if (navViewItems[j].IsShowing) {
                    navViewItems[j].HideSprite();
                    navViewItems[j].ClearTimer();
                    OnDirectionClicked(-1); // No response
                }
            }
        }

        private void OnDirectionClicked(int direction) {
            // The call is ignored when no stimulus is active, the icons are not shown yet, or
            // every icon is already answered. A direction of -1 consumes an icon without adding an
            // answer. For example, with 3 icons, clicking East and letting the rest time out sends
            // [East].
            if (activeNavStim == null || !canRespond || curNumDirFinished >= activeNavStim.Directions.Count) return;

            var navStimView = navViewItems[curNumDirFinished];
            navStimView.HideSprite();
            navStimView.ClearTimer();

            if (direction >= 0) curDirAnswers.Add((GoNoGoDirection)direction);
            curNumDirFinished++;

            // Have all answers been received?
            if (curNumDirFinished >= activeNavStim.Directions.Count) {
                // The answers are copied because curDirAnswers is cleared before the callback
                // runs.
                var dirAnswers = new List<GoNoGoDirection>(curDirAnswers);
                var index = activeNavStim.Index;

                // Clean up
                curDirAnswers.Clear();
                curNumDirFinished = 0;
                canRespond = false;
                activeNavStim = null;

                responseCallback(dirAnswers, index, appearTimeEpoch, Epoch.Time);
            }
        }

        private void OnDraggableDropped(Vector2 dropPosition) {
            // The drag is the drop's displacement from home. Closeness is compared strictly. A
            // drop at or below the threshold leaves the current icon unanswered.
            var (direction, closeness) = GoNoGoDirectionUtils.GetClosestDirection(dropPosition - (Vector2)draggable.GetHomeLocation(), config.NavButtonLayout);
            if (closeness > draggableClosenessThreshold) {
                OnDirectionClicked((int)direction);
            }
        }

        // Utility Methods

        public void AddListeners(Action<List<GoNoGoDirection>, int, double, double> responseCallback) {
            // There is only one callback slot, so a later call replaces the earlier callback.
            this.responseCallback = responseCallback;
        }

        public void RemoveAllListeners() {
            this.responseCallback = null;
        }

        /// <summary>
        /// Missing items are instantiated, with onCreate called only on new ones. Extras are then
        /// destroyed from the end; for example, 4 items with count 2 removes indices 3 and 2. A
        /// count of 0 empties the list.
        /// </summary>
        private void CreateItemsInContainer<T>(T prefab, Transform container, List<T> list, int count, Action<T> onCreate = null) where T : MonoBehaviour {
            for (int i = 0; i < count; i++) {
                if (i >= list.Count) {
                    var item = Instantiate(prefab, container);
                    onCreate?.Invoke(item);

                    list.Add(item);
                }
            }

            for (int i = list.Count - 1; i >= count; i--) {
                Destroy(list[i].gameObject);
                list.RemoveAt(i);
            }
        }
    }

}
