/*
 * Links a scene object to TaskEventManager. Enabling it subscribes every handler, and EndGame,
 * which also runs on disable, removes them. Incoming events store the stage info, the quit
 * callback and the abort callback, and route scene, task, trial, feedback, pause and next-task
 * events to virtual methods that subclasses override. The pause and input-lock flags are kept here
 * so other components can read them.
 */
using System;
using MoreMountains.Feedbacks;
using TaskPattern;
using Tutorial;
using UnityEngine;

namespace GamifiedTask
{
    public class GameManager : MonoBehaviour
    {
        protected IGamifiedTaskStageInfo stageInfo;
        private Action<bool> quitCallback;
        private Action<AbortRequest> abortCallback;
        /// <summary>
        /// Found in Awake and disabled straight away, so a tutorial runs only when a subclass
        /// enables it.
        /// </summary>
        protected TutorialManager tutorialManager;

        private bool isPaused;
        public bool IsPaused => isPaused;

        private bool isInputLocked;
        public bool IsInputLocked => isInputLocked;

        protected virtual void Awake() {
            tutorialManager = GetComponent<TutorialManager>();
            if (tutorialManager)
            {
                tutorialManager.enabled = false;
            }
        }

        protected virtual void OnEnable()
        {
            SubscribeToEvents();
        }

        protected virtual void OnDisable()
        {
            // Disabling calls EndGame, so subclass EndGame overrides also run on disable and undo
            // the subscriptions made in OnEnable.
            EndGame();
        }
        
        /// <summary>
        /// Each Subscribe here has a matching Unsubscribe with the same event and method, and both
        /// lists must stay in step.
        /// </summary>
        protected virtual void SubscribeToEvents() {
            TaskEventManager.Instance.Subscribe<IGamifiedTaskStageInfo>(TaskEvent.SetupScene, SetupScene);
            TaskEventManager.Instance.Subscribe<IGamifiedTaskStageInfo, ITaskConfig>(TaskEvent.SetupTask, SetupTask);
            TaskEventManager.Instance.Subscribe<Action<bool>>(TaskEvent.SetupQuitCallback, SetupQuitCallback);
            TaskEventManager.Instance.Subscribe<Action<int>>(TaskEvent.AddListener, AddListeners);
            TaskEventManager.Instance.Subscribe<Action<AbortRequest>>(TaskEvent.AddListenerAbort, AddListenerAbort);
            TaskEventManager.Instance.Subscribe<ITaskViewConfig>(TaskEvent.SetupTrialStimulus, SetupTrialStimulus);
            TaskEventManager.Instance.Subscribe<ITaskViewConfig>(TaskEvent.SetupTrialResponse, SetupTrialResponse);
            TaskEventManager.Instance.Subscribe(TaskEvent.PlayTrialStimulus, PlayTrialStimulus);
            TaskEventManager.Instance.Subscribe<ITaskTrialFeedbackProperties>(TaskEvent.ShowTrialFeedback, ShowTrialFeedback);
            TaskEventManager.Instance.Subscribe<bool>(TaskEvent.NextTask, NextTask);
            TaskEventManager.Instance.Subscribe<bool>(TaskEvent.Pause, Pause);
            TaskEventManager.Instance.Subscribe(TaskEvent.EndGame, EndGame);
        }

        protected virtual void UnsubscribeFromEvents() {
            TaskEventManager.Instance.Unsubscribe<IGamifiedTaskStageInfo>(TaskEvent.SetupScene, SetupScene);
            TaskEventManager.Instance.Unsubscribe<IGamifiedTaskStageInfo, ITaskConfig>(TaskEvent.SetupTask, SetupTask);
            TaskEventManager.Instance.Unsubscribe<Action<bool>>(TaskEvent.SetupQuitCallback, SetupQuitCallback);
            TaskEventManager.Instance.Unsubscribe<Action<int>>(TaskEvent.AddListener, AddListeners);
            TaskEventManager.Instance.Unsubscribe<Action<AbortRequest>>(TaskEvent.AddListenerAbort, AddListenerAbort);
            TaskEventManager.Instance.Unsubscribe<ITaskViewConfig>(TaskEvent.SetupTrialStimulus, SetupTrialStimulus);
            TaskEventManager.Instance.Unsubscribe<ITaskViewConfig>(TaskEvent.SetupTrialResponse, SetupTrialResponse);
            TaskEventManager.Instance.Unsubscribe(TaskEvent.PlayTrialStimulus, PlayTrialStimulus);
            TaskEventManager.Instance.Unsubscribe<ITaskTrialFeedbackProperties>(TaskEvent.ShowTrialFeedback, ShowTrialFeedback);
            TaskEventManager.Instance.Unsubscribe<bool>(TaskEvent.NextTask, NextTask);
            TaskEventManager.Instance.Unsubscribe<bool>(TaskEvent.Pause, Pause);
            TaskEventManager.Instance.Unsubscribe(TaskEvent.EndGame, EndGame);
        }

        protected virtual void SetupScene(IGamifiedTaskStageInfo stageInfo) {
            this.stageInfo = stageInfo;
        }

        /// <summary>
        /// Overwrites the stage stored by SetupScene with the one passed for the task.
        /// </summary>
        protected virtual void SetupTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig) {
            this.stageInfo = stageInfo;
        }

        private void SetupQuitCallback(Action<bool> quitCallback) {
            this.quitCallback = quitCallback;
        }

        protected virtual void EndGame() {
            UnsubscribeFromEvents();
        }

        /// <summary>
        /// A false flag logs an error first. The flag is then passed to the quit callback, and
        /// nothing happens if none was registered.
        /// </summary>
        protected virtual void NextTask(bool confirmedQuit) {
            if (!confirmedQuit)
            {
                Debug.LogError("Warning: Should not use NextTask, use AbortCurrentTask or QuitBattery instead!");
            } 
            quitCallback?.Invoke(confirmedQuit);
        }

        /// <summary>
        /// Same as NextTask(true) but without the log.
        /// </summary>
        protected void QuitBattery()
        {
            quitCallback?.Invoke(true);
        }
        

        protected virtual void SetupTrialResponse(ITaskViewConfig config) {
        }

        protected virtual void AddListeners(Action<int> callback) {}

        private void AddListenerAbort(Action<AbortRequest> callback)
        {
            abortCallback = callback;
        }

        public void AbortCurrentTask(AbortRequest abortRequest)
        {
            // No null check, so the AddListenerAbort event must have delivered a callback before
            // this is called.
            abortCallback.Invoke(abortRequest);
        }

        protected virtual void ShowTrialFeedback(ITaskTrialFeedbackProperties feedback) { }

        protected virtual void SetupTrialStimulus(ITaskViewConfig config) { }

        protected virtual void PlayTrialStimulus() { }

        public virtual void LockInput(bool b)
        {
            isInputLocked = b;
        }

        /// <summary>
        /// Returns an empty string by default.
        /// </summary>
        public virtual string GetInputString()
        {
            return "";
        }

        public virtual void Pause(bool paused) {
            isPaused = paused;
        }
    }
}
