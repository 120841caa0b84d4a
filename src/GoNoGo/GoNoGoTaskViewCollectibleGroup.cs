/*
 * Shows one collectible stimulus per trial and reports the participant's response through a single
 * callback. Present starts a trial's animation coroutine only when the config's trial number is
 * ahead of the count already handled. The coroutine waits until the appear time, shows the shape
 * and an optional timer, and hides the shape after the visible duration. At the end of the
 * response duration it reports a miss if no click came. OnCollectibleClicked reports a hit with
 * the appear and click times, and flags shared with the coroutine allow at most one report per
 * stimulus.
 */
using Cysharp.Threading.Tasks;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using RALNOFEN.Utility;

namespace GoNoGo
{
    public class GoNoGoTaskViewCollectibleGroup : MonoBehaviour
    {
        [Header("Stimulus")]
        [SerializeField]
        public GoNoGoTaskViewCollectibleStim viewCollectibleStimulusPrefab;

        [SerializeField]
        public Transform collectibleStimuliContainer;

        [Header("Response")]
        [SerializeField]
        public GoNoGoTaskResponseViewButton collectibleButtonPrefab;

        [SerializeField]
        public Transform collectibleButtonContainer;

        [SerializeField]
        public Transform tutorialStimPosition;

        [SerializeField]
        public Transform originalTutorialStimPosition;

        private GoNoGoTaskResponseViewConfig config;
        private Action<double, double> onSelectCollectible;

        private double appearTimeEpoch;

        private GoNoGoTaskResponseViewButton collectibleButton;
        private GoNoGoTaskViewCollectibleStim viewCollectibleStim;

        private GoNoGoCollectibleStimulus activeStim;
        private Coroutine activeStimRoutine;
        /// <summary>
        /// Counts the trials started so Present can skip a config for a trial already running;
        /// ResetNumCollectiblesHandled sets it to -1.
        /// </summary>
        private int numCollectiblesHandled;

        private bool canRespond;
        private bool hasResponded;

        private bool hasRecordedInitialStimPosition;

        private void Awake()
        {
            // One stimulus view is created and reused for every trial, and it starts hidden.
            viewCollectibleStim = Instantiate(viewCollectibleStimulusPrefab, collectibleStimuliContainer);
            viewCollectibleStim.HideShape();
            viewCollectibleStim.HideGlow();
            viewCollectibleStim.ClearTimer();
        }

        public void Present(GoNoGoTaskResponseViewConfig config)
        {
            this.config = config;

            // Example: after trial 3 has started, Present with TrialNumber 3 does nothing and
            // TrialNumber 4 starts a new response. A count of 0 would skip TrialNumber 0, which is
            // why the reset uses -1.
            if (numCollectiblesHandled < config.TrialNumber)
            {
                StartNewResponse();
            }
        }

        private void StartNewResponse()
        {
            // Stopping the previous coroutine keeps an old stimulus from hiding the new one or
            // reporting a late miss.
            if (activeStimRoutine != null)
            {
                StopCoroutine(activeStimRoutine);
                activeStimRoutine = null;
            }

            canRespond = false;
            hasResponded = false;
            numCollectiblesHandled++;

            activeStim = config.ItemConfig.Trial.CollectibleStimulus;
            activeStimRoutine = StartCoroutine(AnimateStimulus(activeStim, config.ShowPerStimuliTimerBar));
        }

        public void ResetNumCollectiblesHandled()
        {
            // With -1, the next Present starts a response even for trial number 0.
            numCollectiblesHandled = -1;
        }

        public void OnCollectibleClicked()
        {
            // Clicks before the shape appears, after a report has been made, or with no active
            // stimulus are ignored.
            if (hasResponded || !canRespond || activeStim == null)
            {
                return;
            }

            canRespond = false;
            hasResponded = true;
            activeStim = null;
            viewCollectibleStim.HideShape();
            viewCollectibleStim.HideGlow();
            viewCollectibleStim.ClearTimer();
            onSelectCollectible?.Invoke(appearTimeEpoch, Epoch.Time);

            if(config.TaskParameters is SimpleRTTaskParameters)
            {
                collectibleButton?.ToggleInteractable(false);
            }
        }

        private System.Collections.IEnumerator AnimateStimulus(GoNoGoCollectibleStimulus stimulus, bool showTimerBar)
        {
            // Times are relative to the trial start. Example: AppearTime 0.5 with CurrentTime 0.2
            // waits 0.3 s; if the appear time has already passed, the shape shows at once.
            float waitTimeBeforeVisible = stimulus.AppearTime - config.CurrentTime;
            if (waitTimeBeforeVisible >= 0)
            {
                yield return new WaitForSeconds(waitTimeBeforeVisible);
            }

            appearTimeEpoch = Epoch.Time;
            canRespond = true;
            viewCollectibleStim.ShowShape(stimulus.ShapeBuildInstructions, stimulus.ResponseDuration);

            if(tutorialStimPosition != null && originalTutorialStimPosition != null)
            {
                // The first shown position is stored once and then used as the base, so tutorial
                // offsets do not build up across trials.
                if (!hasRecordedInitialStimPosition)
                {
                    originalTutorialStimPosition.position = viewCollectibleStim.shape.gameObject.GetComponent<RectTransform>().position;
                    hasRecordedInitialStimPosition = true;
                }
                tutorialStimPosition.position = originalTutorialStimPosition.position + new Vector3(0, stimulus.ShapeBuildInstructions.Position, 0);
            }

            collectibleButton?.ToggleInteractable(true);


            if(showTimerBar)
            {
                viewCollectibleStim.StartTimer(stimulus.ResponseDuration);
            }
            else
            {
                viewCollectibleStim.ClearTimer();
            }

            yield return new WaitForSeconds(stimulus.VisibleDuration);

            viewCollectibleStim.HideShape();

            // The glow and the timer last for the rest of the response window after the shape
            // hides.
            yield return new WaitForSeconds(stimulus.ResponseDuration - stimulus.VisibleDuration);
            viewCollectibleStim.HideGlow();
            viewCollectibleStim.ClearTimer();

            if (config.TaskParameters is SimpleRTTaskParameters)
            {
                collectibleButton?.ToggleInteractable(false);
            }

            // A missed stimulus reports -1 as its response time, which the trial logger treats as
            // a timeout. Setting hasResponded also makes later clicks on this stimulus be ignored.
            if (!hasResponded)
            {
                hasResponded = true;
                onSelectCollectible?.Invoke(appearTimeEpoch, -1);
            }

        }



        public void AddListeners(Action<double, double> onSelectCollectible)
        {
            // Replaces any earlier callback, since only one listener is kept.
            this.onSelectCollectible = onSelectCollectible;
        }

        public void RemoveAllListeners()
        {
            onSelectCollectible = null;
        }



        public void Show()
        {
            collectibleStimuliContainer.gameObject.SetActive(true);
            collectibleButtonContainer.gameObject.SetActive(true);
        }

        public void Hide()
        {
            collectibleStimuliContainer.gameObject.SetActive(false);
            collectibleButtonContainer.gameObject.SetActive(false);
        }

        public void SetResponseButton(GoNoGoTaskResponseViewButton button)
        {
            collectibleButton = button;
        }
    }
}
