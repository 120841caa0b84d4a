/*
 * Runs the listening runner game on the shared task event flow. SetupScene connects the level, the
 * obstacle spawner and a feedback AudioSource to the stage's runner properties. SetupTask then
 * picks a control scheme and either starts the tutorial or applies the level configuration, after
 * a two-second delay on the first trial. For each trial, SetupTrialStimulus fills the static
 * audioStimulus array, PlayTrialStimulus reports the start time and plays those streams one after
 * another, and ShowTrialFeedback records how much response time was left. Every
 * postStimIntervalUpdateRate trials, the average of those leftovers shifts postStimInterval within
 * its min and max. The player arrives through a spawn event that may come before or after setup,
 * so several steps check it for null first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Data;
using RALNOFEN.Utility;
using DirectionTask;
using DirectionTask.Input;
using GamifiedRunnerTask.Events;
using GamifiedTask;
using MoreMountains.InfiniteRunnerEngine;
using MoreMountains.Tools;
using TaskPattern;
using UnityEngine;
using VoiceTask;
using UnityEngine.SceneManagement;
using Debug = UnityEngine.Debug;
using GameManager = GamifiedTask.GameManager;

namespace GamifiedRunnerTask
{
    /// <summary>
    /// Runner game manager. It receives the spawned player through RALNOFENPlayerSpawnEvent and
    /// adapts postStimInterval from response times.
    /// </summary>
    public class RunnerGameManager : GameManager, MMEventListener<RALNOFENPlayerSpawnEvent>
    {
        /// <summary>
        /// Taken from this GameObject in Awake; DoPlayAudioStimulus plays each trial stream through
        /// it in turn.
        /// </summary>
        private RALNOFENClipPlayer ralnoFenClipPlayer;
        [SerializeField] private GameObject endScreenPopUp;
        
        private ListenRunner player;
        private GamifiedRunnerTaskParticleElements particleElements;
        /// <summary>
        /// Streams for the current trial, replaced by SetupTrialStimulus. It is static, so
        /// GetTotalDuration can sum it without an instance.
        /// </summary>
        public static IBGCStream[] audioStimulus {get; private set;}
        
        private RunnerGameTutorial tutorial;

        /// <summary>
        /// Stays true until the first non-tutorial SetupTask schedules DoStartDelay. DoEndDelay
        /// sets it back, so the next run again starts with the delay.
        /// </summary>
        private bool firstTrial = true;
        [SerializeField] private GameObject HUD;

        /// <summary>
        /// Delivered through the AddListenerCustom event. PlayTrialStimulus invokes it with the
        /// start time and does not check it for null, so that event must arrive before the first
        /// stimulus plays.
        /// </summary>
        private System.Action<double> stimTimeCallback;

        private AudioSource feedbackAudioSource;
        [SerializeField]
        private AudioClip goodClip;
        [SerializeField]
        private AudioClip badClip;

        /// <summary>
        /// Leftover response times, with negatives replaced by -0.1. ShowTrialFeedback collects
        /// them until postStimIntervalUpdateRate entries exist, then averages them and clears the
        /// list.
        /// </summary>
        List<float> timesRemaining = new List<float>();

        /// <summary>
        /// Adds up Duration() for every stream in audioStimulus: two streams of 1.2 and 0.8 give
        /// 2.0. SetupTrialStimulus must have filled the array first; PlayTrialStimulus passes the
        /// sum to the particle effect.
        /// </summary>
        public static float GetTotalDuration()
        {
            float totalDuration = 0;
            foreach (var stimulus in audioStimulus)
            {
                totalDuration += (float)stimulus.Duration();
            }
            return totalDuration;
        }

        /// <summary>
        /// Explicit cast of the base stage info; a stage that does not implement IRunnerStageInfo
        /// throws InvalidCastException.
        /// </summary>
        private IRunnerStageInfo RunnerStageInfo => (IRunnerStageInfo)stageInfo;

        /// <summary>
        /// Returns null until SetupScene or SetupTask stores a stage. OnMMEvent relies on this to
        /// tell whether the player spawned before or after setup.
        /// </summary>
        private RunnerGamifiedPropertyGroup RunnerProperties {
            get {
                if (stageInfo == null) {
                    return null;
                }

                return (RunnerGamifiedPropertyGroup)stageInfo.GamifiedProperties;
            }
        }

        protected override void Awake() {
            base.Awake();
            ralnoFenClipPlayer = GetComponent<RALNOFENClipPlayer>();

            // Removes every child present at Awake, before OnMMEvent parents the spawned player
            // under this transform.
            foreach (Transform child in transform) {
                Destroy(child.gameObject);
            }

            tutorial = GetComponent<RunnerGameTutorial>();
            // Kept off until SetupTutorial enables it for tutorial stages.
            tutorial.enabled = false;
        }

        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();
            // AddListenerCustom delivers the stimulus-time callback, and AddListenerCustom2
            // delivers the response-time callback that is handed to the player.
            TaskEventManager.Instance.Subscribe<Action<double>>(TaskEvent.AddListenerCustom, AddStimulusTimeCallback);
            TaskEventManager.Instance.Subscribe<Action<double>>(TaskEvent.AddListenerCustom2, AddResponseTimeCallback);
            // Starts receiving RALNOFENPlayerSpawnEvent, which is the only place player is
            // assigned.
            this.MMEventStartListening();
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();
            TaskEventManager.Instance.Unsubscribe<Action<double>>(TaskEvent.AddListenerCustom, AddStimulusTimeCallback);
            TaskEventManager.Instance.Unsubscribe<Action<double>>(TaskEvent.AddListenerCustom2, AddResponseTimeCallback);
            // Stops the delayed start and end coroutines and any running stimulus playback, so
            // none of them act after the handlers are removed.
            StopAllCoroutines();
            this.MMEventStopListening();
        }
        
        protected override void SetupScene(IGamifiedTaskStageInfo stageInfo)
        {
            // Runs first so that stageInfo is stored and RunnerStageInfo and RunnerProperties are
            // non-null for the calls below.
            base.SetupScene(stageInfo);
            LevelManager.Instance.SetupScene(RunnerStageInfo, RunnerProperties);
            ObstacleSpawner.SetupScene(RunnerProperties, player);
            // Reaching the level end goes through NextTask(false), while game over ends the game.
            // Both listeners are added again each time SetupScene runs.
            LevelManager.Instance.OnEnd.AddListener(()=>NextTask(false));
            LevelManager.Instance.OnGameOver.AddListener(()=>EndGame());
            // Adds a fresh AudioSource on each SetupScene call. ShowTrialFeedback plays its clips
            // through it, so SetupScene must run before any feedback.
            feedbackAudioSource = gameObject.AddComponent(typeof(AudioSource)) as AudioSource;
            feedbackAudioSource.loop = false;

            feedbackAudioSource.volume = RunnerProperties.GetFeedbackVolumeLinear();
            // The player may not have spawned yet; in that case OnMMEvent applies the volume when
            // it arrives.
            if (player != null)
            {
                player.SetFeedbackVolume(RunnerProperties.GetFeedbackVolumeLinear());
            }

            // Starts the adaptive interval at its start value kept within [min, max]. For example,
            // a start of 900 with min 300 and max 800 gives 800.
            RunnerProperties.postStimInterval = System.Math.Clamp(RunnerProperties.postStimIntervalStartValue, RunnerProperties.postStimIntervalMin, RunnerProperties.postStimIntervalMax);
        }

        protected override void SetupTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig)
        {
           UnityEngine.Debug.Log("Setup task");
            base.SetupTask(stageInfo, taskConfig);
            // With arrow-key input, UpDown and LeftRight stimuli get matching schemes and any
            // other direction mode gets swipe. Every other input mode also uses swipe.
            if (RunnerStageInfo.InputMode == DirectionTask.Input.InputMode.KeyboardArrows) {
                switch (RunnerStageInfo.StimulusDirection.DirectionMode)
                {
                    case var value when value == DirectionMode.UpDown:
                        LevelManager.Instance.ManageControlScheme(LevelManager.Controls.UpDown);
                        break;
                    case var value when value == DirectionMode.LeftRight:
                        LevelManager.Instance.ManageControlScheme(LevelManager.Controls.LeftRight);
                        break;
                    default:
                        LevelManager.Instance.ManageControlScheme(LevelManager.Controls.Swipe);
                        break;
                }
            } else {
                LevelManager.Instance.ManageControlScheme(LevelManager.Controls.Swipe);
            }

            // Clears leftover obstacles before the spawner is set up for the new task.
            ObstacleSpawner.ClearObstacles(0);
            ObstacleSpawner.Setup(RunnerStageInfo, RunnerProperties);


            // Tutorial stages return here, so the HUD stays hidden and the player block below is
            // skipped; SetupTutorial hands the player to the tutorial directly.
            if (RunnerStageInfo.EnableTutorial) {
                SetupTutorial();
                return;
            }
            else {
                // Only the first trial waits two seconds through DoStartDelay. Later trials apply
                // the level configuration and show the HUD at once.
                if (firstTrial) {
                    StartCoroutine(DoStartDelay());
                    firstTrial = false;
                }
                else
                {
                    LevelManager.Instance.ApplyConfiguration(RunnerProperties);
                    HUD.SetActive(true);
                }
            }

            // If the player has not spawned yet, OnMMEvent applies the same direction mode and
            // movement lock once it arrives.
            if (player != null)
            {
                player.ApplyConfiguration(RunnerStageInfo.StimulusDirection.DirectionMode);
                player.DisableMovement();
            }
        }

        private void SetupTutorial() {
            tutorial.enabled = true;
            // The last argument is true only for tap input.
            tutorial.Initialize(player, RunnerStageInfo.StimulusDirection.DirectionMode, RunnerStageInfo.InputMode == InputMode.Tap);
            HUD.SetActive(false);
        }

        /// <summary>
        /// Any response config that is not a direction response sets the player to
        /// DirectionMode.None.
        /// </summary>
        protected override void SetupTrialResponse(ITaskViewConfig config) {
            if (config is DirectionTaskResponseViewConfig vc) {
                SetupTrial(vc);
            } else
            {
                // Unity's bool conversion, false for a missing or destroyed player.
                if (player)
                {
                    player.ApplyConfiguration(DirectionMode.None);
                }
            }
        }

        void SetupTrial(DirectionTaskResponseViewConfig config)
        {
            if (player)
            {
                player.ApplyConfiguration(config.DirectionMode);
                player.DisableMovement();
            }
        }

        /// <summary>
        /// Hands the int result callback to the obstacle spawner, which reports trial outcomes
        /// through it.
        /// </summary>
        protected override void AddListeners(Action<int> callback) {
            ObstacleSpawner.AddListeners(callback);
        }

        private void AddStimulusTimeCallback(Action<double> callback) {
            stimTimeCallback = callback;
        }

        private void AddResponseTimeCallback(Action<double> callback) {
            // If the player has not spawned when this event arrives, the callback is not stored
            // anywhere.
            if(player)
                player.SetResponseCallback(callback);
        }


        protected override void ShowTrialFeedback(ITaskTrialFeedbackProperties feedback) {
            // Casts to DirectionTaskFeedbackProperties, so any other feedback type throws.
            bool result = ((DirectionTaskFeedbackProperties)feedback).GetResult();
            if (particleElements)
                particleElements.ShowFeedback(result, false);
            ObstacleSpawner.ShowFeedback(result);
            feedbackAudioSource.PlayOneShot(result ? goodClip : badClip);
            // Leftover is the player's remaining response time minus the spawner timeout. For
            // example, 0.35 remaining with a 0.2 timeout gives 0.15, and any negative result
            // becomes -0.1.
            float moreTime = player.getResponseTimeRemaining() - ObstacleSpawner.TimeOutTime;
            if (moreTime < 0)
            {
                moreTime = -0.1f;
            }
            timesRemaining.Add(moreTime);
            // Adjusts only once the window holds postStimIntervalUpdateRate values.
            if (timesRemaining.Count >= RunnerProperties.postStimIntervalUpdateRate)
            {
                float avarage = 0f;
                foreach(float value in timesRemaining)
                {
                    avarage += value;
                }
                // Adds min minus 1000 times the average leftover. With min 300 and an average of
                // 0.15, the interval grows by 150; an average of -0.1 adds 400; an average of 0.5
                // subtracts 200.
                RunnerProperties.postStimInterval += RunnerProperties.postStimIntervalMin - (avarage / timesRemaining.Count) * 1000f;



                // Clamps the result back into [min, max], then empties the window so the next
                // average uses only new trials.
                RunnerProperties.postStimInterval = System.Math.Clamp(RunnerProperties.postStimInterval, RunnerProperties.postStimIntervalMin, RunnerProperties.postStimIntervalMax);

                timesRemaining.Clear ();
            }



        }

        protected override void PlayTrialStimulus() {
            // Reports the start time through the callback before playback begins.
            stimTimeCallback(Epoch.Time);
            player.ApplyConfiguration(RunnerStageInfo.StimulusDirection.DirectionMode);
            StartCoroutine(DoPlayAudioStimulus());

            if (particleElements)
            {
                // The particle effect runs for the summed duration of all streams.
                particleElements.PlayStimulus(GetTotalDuration());
            }
        }

        /// <summary>
        /// Plays the streams in sequence, checking once per frame until the current one finishes.
        /// Each stream is stopped-before-play and reset before it is played.
        /// </summary>
        private IEnumerator DoPlayAudioStimulus() {
            foreach (IBGCStream stimulus in audioStimulus) {
                ralnoFenClipPlayer.Stop(false);
                stimulus.Reset();
                ralnoFenClipPlayer.PlayStream(stimulus, false);
                
                while (ralnoFenClipPlayer.IsPlaying) {
                    yield return null;
                }
            }
        }

        public void OnMMEvent(RALNOFENPlayerSpawnEvent spawnEvent)
        {
            // An empty spawn event logs an error and keeps any previous player.
            if (spawnEvent.SpawnedCharacters.Any() == false)
            {
                Debug.LogError("Expected a playable character in the SpawnedCharacters collection but no entries found. Ensure that whatever is triggering the RALNOFENPlayerSpawnEvent is including valid data.");
                return;
            }

            PlayableCharacter playableCharacter = spawnEvent.SpawnedCharacters.First();
            Debug.Log("PLAYER SPAWN");
            // The cast throws if the spawned character is not a ListenRunner. The player is then
            // parented under this manager.
            player = (ListenRunner)playableCharacter;
            player.transform.SetParent(transform);

            // May be null; each use of it checks first.
            particleElements  = playableCharacter.GetComponentInChildren<GamifiedRunnerTaskParticleElements>();
            // If a stage is already set up, the settings are applied now; otherwise the later
            // SetupScene and SetupTask calls apply them.
            if (RunnerProperties != null)
            {
                player.SetFeedbackVolume(RunnerProperties.GetFeedbackVolumeLinear());
                player.ApplyConfiguration(RunnerStageInfo.StimulusDirection.DirectionMode);
                player.DisableMovement();
            }
        }

        protected override void EndGame() {
            base.EndGame();
            // Also runs from OnDisable through the base class. It stops spawn events in addition
            // to the task events removed by base.EndGame.
            this.MMEventStopListening();
            if(endScreenPopUp)
                endScreenPopUp.SetActive(true);
        }

        protected override void SetupTrialStimulus(ITaskViewConfig config) {
            // A direction config gives one stream, and a voice config gives an array. Any other
            // config type leaves the previous array in place.
            if (config is DirectionTaskStimulusViewConfig vStim)
            {
                audioStimulus = new IBGCStream[1];
                audioStimulus[0] = ((DirectionTaskStimulusViewConfig)config).GetStimulus<IBGCStream>();
            }
            else if(config is VoiceTaskStimulusViewConfig vConfig)
            {
                audioStimulus = ((VoiceTaskStimulusViewConfig)config).GetStimulus();
            }

            // Resets every stream at setup; DoPlayAudioStimulus resets each one again just before
            // playing it.
            foreach (var stimulus in audioStimulus)
            {
                stimulus.Reset();
            }
        }

        /// <summary>
        /// A level end (confirmedQuit false) with an end-runner option that has ShowEndScreen shows
        /// the popup; the same option with ShowEndScreen false does nothing. A confirmed quit goes
        /// straight to the base class. A level end with no end-runner option goes through
        /// DoEndDelay.
        /// </summary>
        protected override void NextTask(bool confirmedQuit)
        {
            var endRunner = (GamifiedOptionEndRunner)RunnerProperties.GameOptionCollection.GetFirstOfType<GamifiedOptionEndRunner>();
            // Not triggered manually, and an end runner is specified
            if (!confirmedQuit && endRunner != null)
            { // If end Screen popup is enabled
                if (endRunner.ShowEndScreen)
                {
                    endScreenPopUp.SetActive(true);
                    return;
                }
            } else
            {
                if (confirmedQuit)
                {
                    base.NextTask(confirmedQuit);
                } else
                {
                    StartCoroutine(DoEndDelay());
                }
            }
        }

        private IEnumerator DoStartDelay() {
            // After two seconds, applies the level configuration and shows the HUD for the first
            // trial.
            yield return new WaitForSeconds(2);
            LevelManager.Instance.ApplyConfiguration(RunnerProperties);
            HUD.SetActive(true);
        }

        private IEnumerator DoEndDelay() {
            // After two seconds, clears obstacles and resets firstTrial, then calls
            // base.NextTask(false). That call logs an error and invokes the quit callback with
            // false.
            yield return new WaitForSeconds(2);
            ObstacleSpawner.ClearObstacles(0);
            firstTrial = true;
            base.NextTask(false);
        }
    }
}
