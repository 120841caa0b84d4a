/*
 * Runs one gamified Go/No-Go stage. It loads the environment and player model from downloadable
 * asset bundles, sets up the player, collectible and obstacle managers, and passes their responses
 * to whichever callback was registered. The task events wired in SubscribeToEvents deliver scoring
 * info, the response callback, pause requests and tutorial commands. SetupTask must finish before
 * Update does anything, because Update waits on isSetup. SetupTrialResponse then dispatches each
 * trial's collectibles and obstacle waves. Each frame, Update aligns the lane arrows with the
 * active navigation stimulus, then either aborts on timeout or hands pending responses to the
 * callback once.
 */
using System.Collections;
using RALNOFEN.Utility;
using CoreTutorial;
using DG.Tweening;
using Downloadable;
using GamifiedTask;
using GoNoGo;
using MoreMountains.FeedbacksForThirdParty;
using PolyRulesGoNoGo.Shared;
using Stimuli;
using TaskCore;
using TaskPattern;
using TMPro;
using UnityEngine;

namespace GoNoGoGamified
{
    public class GoNoGoGameManager : GameManager
    {
        [SerializeField] private Player player;
        /// <summary>
        /// Distance in world units between adjacent lanes. It is shared with the player and
        /// obstacle manager and turns a lane index into an x position.
        /// </summary>
        [SerializeField] private float laneWidth = 3.5f;

        [SerializeField] private CollectibleManager collectibleManager;
        [SerializeField] private ObstacleManager obstacleManager;

        [Header("Environment")]
        [SerializeField] private string defaultEnvironmentAssetPath;
        [SerializeField] private string lowQualityEnvironmentAssetPath;
        [SerializeField] private Transform environmentContainer;
        [SerializeField] private LaneArrows laneArrows;

        [Header("UI")]
        [SerializeField] private TMP_Text feedbackText;

        [Header("Player")]
        [SerializeField] private AnimationCurve jumpCurve, duckCurve;

        [Header("Sounds")]
        [SerializeField] private GoNoGoGameSoundAsset soundAsset;
        [SerializeField] private AudioSource bgmPlayer, oneShotAudioPrefab;

        [Header("For Tutorial")]
        [SerializeField] private GameObject controls;

        private GoNoGoTaskConfig taskConfig;
        private GoNoGoTaskResponseViewConfig trialConfig;

        /// <summary>
        /// Cast views of the inherited stageInfo. They throw InvalidCastException if the stage is
        /// of any other type.
        /// </summary>
        private GoNoGoGamifiedTaskStageInfo gngStageInfo =>
            (GoNoGoGamifiedTaskStageInfo) stageInfo;

        private GoNoGoGamifiedPropertyGroup gameProperties => 
            (GoNoGoGamifiedPropertyGroup) stageInfo.GamifiedProperties;

        /// <summary>
        /// Defaults used until UpdateInfo supplies real sources. StartTime -1 keeps the timeout
        /// check in RespondIfReady from passing, and a zero correct count gives a score of 0.
        /// </summary>
        private ITerminationRulesInfoSource collectibleInfoSource = new TerminationRulesInfo
        {
            StartTime = -1,
            AccuracyCorrectCount = 0
        };
        private ITerminationRulesInfoSource navInfoSource = new TerminationRulesInfo
        {
            StartTime = -1,
            AccuracyCorrectCount = 0
        };

        /// <summary>
        /// Set only at the very end of SetupTask, so any early return there leaves Update idle.
        /// </summary>
        private bool isSetup;
        private float speed => (float)gameProperties.Speed;

        private GoNoGoEnvironmentAsset environmentAsset;
        private GameEnvironment environment;

        /// <summary>
        /// Each subscription here is mirrored in UnsubscribeFromEvents with the same type argument
        /// and handler; keep the two lists in step.
        /// </summary>
        protected override void SubscribeToEvents()
        {
            base.SubscribeToEvents();
            TaskEventManager.Instance.Subscribe<(ITerminationRulesInfoSource, ITerminationRulesInfoSource)>(
                TaskEvent.UpdateInfoCustom, UpdateInfo
            );
            TaskEventManager.Instance.Subscribe<System.Action<(GoNoGoCollectibleResponse, GoNoGoNavResponse)>>(
                TaskEvent.AddListenerCustom, AddListeners);
            
            TaskEventManager.Instance.Subscribe<bool>(TaskEvent.AddListenerCustom2, Pause);
            TaskEventManager.Instance.Subscribe<string>(TaskEvent.DoTutorialAction, DoTutorialAction);
        }

        protected override void UnsubscribeFromEvents()
        {
            base.UnsubscribeFromEvents();
            TaskEventManager.Instance.Unsubscribe<(ITerminationRulesInfoSource, ITerminationRulesInfoSource)>(
                TaskEvent.UpdateInfoCustom, UpdateInfo
            );
            TaskEventManager.Instance.Unsubscribe<System.Action<(GoNoGoCollectibleResponse, GoNoGoNavResponse)>>(
                TaskEvent.AddListenerCustom, AddListeners);
            
            TaskEventManager.Instance.Unsubscribe<bool>(TaskEvent.AddListenerCustom2, Pause);
            TaskEventManager.Instance.Unsubscribe<string>(TaskEvent.DoTutorialAction, DoTutorialAction);
        }

        /// <summary>
        /// Replaces both scoring sources (collectibles first, navigation second) and pushes the new
        /// correct count to the environment's score display.
        /// </summary>
        private void UpdateInfo((ITerminationRulesInfoSource, ITerminationRulesInfoSource) infoSources)
        {
            collectibleInfoSource = infoSources.Item1;
            navInfoSource = infoSources.Item2;
            RefreshEnvironment();
        }

        /// <summary>
        /// Time limit in seconds. Any value of zero or below turns off the check in RespondIfReady.
        /// </summary>
        private float taskTimeOut = -1f;

        /// <summary>
        /// One-shot callback. AddListeners sets it, RespondIfReady invokes it once and then clears
        /// it, so each response needs a fresh registration.
        /// </summary>
        private System.Action<(GoNoGoCollectibleResponse, GoNoGoNavResponse)> responseCallback;
        
        protected void AddListeners(System.Action<(GoNoGoCollectibleResponse, GoNoGoNavResponse)> callback)
        {
            responseCallback = callback;
        }

        /// <summary>
        /// Starts background music from the sound asset. A clip already set on bgmPlayer is
        /// replaced after the warning.
        /// </summary>
        protected override void SetupScene(IGamifiedTaskStageInfo stageInfo)
        {
            base.SetupScene(stageInfo);
            if (bgmPlayer.clip != null)
            {
                Debug.LogWarning(
                    "bgmPlayer has a AudioClip assigned, you should set the music in the PolyRulesGameSoundAsset scriptable object instead!");
            }

            bgmPlayer.clip = soundAsset.bgm;
            bgmPlayer.volume = soundAsset.bgmVolume;
            bgmPlayer.Play();
        }

        /// <summary>
        /// The stage must implement both IEnvironmentBundle and IPlayerPrefabBundle. If either is
        /// missing, it logs and returns before base.SetupTask runs.
        /// </summary>
        protected override void SetupTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig)
        {
            if (stageInfo is not IEnvironmentBundle environmentBundle)
            {
                Debug.LogError($"{nameof(GoNoGo)} gamified StageInfo must specify an environment via {nameof(IEnvironmentBundle)}");
                return;
            }

            if (stageInfo is not IPlayerPrefabBundle playerBundle)
            {
                Debug.LogError($"{nameof(GoNoGo)} gamified StageInfo must specify a player prefab via {nameof(IPlayerPrefabBundle)}");
                return;
            }
            
            base.SetupTask(stageInfo, taskConfig);
            this.taskConfig = (GoNoGoTaskConfig)taskConfig;

            // Setup rendering quality
            string[] names = QualitySettings.names;
            // Selects the quality level whose name equals RenderingQuality. If no name matches,
            // the current level is kept.
            for (int i = 0; i < names.Length; i++)
            {
                if (names[i] == gameProperties.RenderingQuality)
                {
                    QualitySettings.SetQualityLevel(i);
                    break;
                }
            }

            // A failed bundle load stops setup here, and isSetup stays false.
            if (!environmentBundle.EnvironmentAssetBundle.LoadBundle())
            {
                Debug.LogError($"Failed to load asset bundle " +
                               $"{environmentBundle.EnvironmentAssetBundle.DownloadURL} " +
                               $"at {environmentBundle.EnvironmentAssetBundle.DownloadPath}");
                return;
            }
            
            try
            {
                // Low quality picks the low-quality asset path, and every other quality value
                // falls back to the default path.
                string assetPath = gameProperties.EnvironmentQuality switch
                {
                    GoNoGoGamifiedPropertyGroup.GameQuality.Low => lowQualityEnvironmentAssetPath,
                    _ => defaultEnvironmentAssetPath
                };
                
                GoNoGoEnvironmentAsset environmentAsset =
                    environmentBundle.EnvironmentAssetBundle.LoadAsset<GoNoGoEnvironmentAsset>(assetPath);

                if (environmentAsset == null)
                {
                    Debug.LogError($"{assetPath} not found in asset bundle " +
                                   $"{environmentBundle.EnvironmentAssetBundle.DownloadURL}");
                    return;
                }

                SetEnvironmentAsset(environmentAsset);
            }
            finally
            {
                // Runs on every exit from the try, including the not-found return. The environment
                // prefab has already been instantiated by then.
                environmentBundle.EnvironmentAssetBundle.ReleaseBundle(false);
            }
            
            // environmentAsset here is the field assigned by SetEnvironmentAsset, not the local in
            // the try block. Its playerModelName chooses which player bundle to load.
            DownloadableAssetBundle playerPrefabBundle =
                playerBundle.GetPlayerPrefabBundle(environmentAsset.playerModelName);

            if (!playerPrefabBundle.LoadBundle())
            {
                Debug.LogError($"Failed to load asset bundle {playerPrefabBundle.DownloadURL} at {playerPrefabBundle.DownloadPath}");
                return;
            }

            try
            {
                // The bundle must hold an asset named PlayerModel. Player.Setup receives it before
                // the bundle is released in finally.
                GameObject playerPrefab = playerPrefabBundle.LoadAsset<GameObject>("PlayerModel");
                player.Setup(gngStageInfo, soundAsset, playerPrefab, laneWidth);
            }
            finally
            {
                playerPrefabBundle.ReleaseBundle(false);
            }

            // Resets the player to lane 0 and clears leftover collectible and obstacle state
            // before the managers are configured for this stage.
            player.SetLane(0);
            collectibleManager.ClearAllState();
            collectibleManager.Setup();

            obstacleManager.ClearAllState();
            obstacleManager.Setup(player, environmentAsset, soundAsset, laneWidth, speed);

            feedbackText.color = Color.clear;

            // The timeout is TimerDuration seconds when the stage uses a timer, otherwise -1 to
            // turn it off.
            if (gngStageInfo.TerminationRulesGeneral.UseTimer)
            {
                taskTimeOut = gngStageInfo.TerminationRulesGeneral.UseTimer
                    ? (float)gngStageInfo.TerminationRulesGeneral.TimerDuration
                    : -1;
            }
            else
            {
                taskTimeOut = -1f;
            }
            
            // Unpausing restarts the environment scroll at the stage speed and resumes every
            // sub-system just before Update is enabled.
            Pause(false);
            isSetup = true;
        }
        
        /// <summary>
        /// Does nothing while paused or before setup has completed.
        /// </summary>
        private void Update()
        {
            if (IsPaused)
                return;
            
            if (isSetup)
            {
                // While a navigation stimulus is active, the arrows and the player's lane count
                // follow it every frame.
                if (obstacleManager.TryGetActiveNavStim(out var navStim))
                {
                    UpdateLaneArrows(navStim);
                    player.SetNumLanes(navStim.NumLanes);
                }
               
                RespondIfReady();
            }
        }
        
        /// <summary>
        /// Moves the arrows to the stimulus's end lane and scales their pulse range by its
        /// discriminability. For example, EndLane 2 with laneWidth 3.5 gives x = 7, and
        /// LaneArrowsAlpha 0.8 gives a pulse between 0.08 and 0.8.
        /// </summary>
        private void UpdateLaneArrows(GoNoGoNavigationStimulus navStim)
        {
            Vector3 pos = laneArrows.transform.position;
            pos.x = navStim.EndLane * laneWidth;
            laneArrows.transform.position = pos;
            laneArrows.minAlpha = .1f * navStim.Discriminability.LaneArrowsAlpha;
            laneArrows.maxAlpha = navStim.Discriminability.LaneArrowsAlpha;
        }
        
        /// <summary>
        /// Each trial config goes to both managers, which schedule that trial's collectibles and
        /// obstacle waves.
        /// </summary>
        protected override void SetupTrialResponse(ITaskViewConfig config)
        {
            base.SetupTrialResponse(config);
            trialConfig = (GoNoGoTaskResponseViewConfig) config;
            collectibleManager.DispatchCollectibles(trialConfig);
            obstacleManager.DispatchObstacleWaves(trialConfig);
        }

        /// <summary>
        /// Destroys any previous environment instance before instantiating the new prefab under
        /// environmentContainer. It then applies the stage speed and the current score.
        /// </summary>
        private void SetEnvironmentAsset(GoNoGoEnvironmentAsset envAsset)
        {
            if (environment != null)
                Destroy(environment.gameObject);

            environmentAsset = envAsset;
            environment = Instantiate(envAsset.environmentPrefab, environmentContainer);
            environment.Setup();
            environment.SetSpeed((float)gameProperties.Speed);
            RefreshEnvironment();
        }

        /// <summary>
        /// Returns without effect when no environment exists yet, as when UpdateInfo arrives before
        /// SetupTask.
        /// </summary>
        private void RefreshEnvironment()
        {
            if (environment == null)
                return;

            int correctCount = collectibleInfoSource.AccuracyCorrectCount;
            environment.SetScore(correctCount);
        }

        /// <summary>
        /// The timeout is checked first, with the elapsed time taken as milliseconds and divided by
        /// 1000. Example: StartTime 10000, now 71000 and taskTimeOut 60 give 61 s &gt; 60, so the
        /// task is aborted, and taskTimeOut becomes -1 so the abort cannot fire again.
        /// </summary>
        private void RespondIfReady()
        {
            if (taskTimeOut > 0 &&
                collectibleInfoSource.StartTime > 0 && 
                (Epoch.Time - collectibleInfoSource.StartTime) / 1000d > taskTimeOut)
            {
                taskTimeOut = -1;
                AbortCurrentTask(
                    new AbortRequest { requestType = AbortRequestType.Immediately, reason = "Time limit reached" }
                );
                return;
            }
                    
            // A response is delivered when either manager has one, so one item of the tuple may be
            // null. Both are read and then cleared, so the same response is not sent twice.
            if (responseCallback is not null)
            {
                if (collectibleManager.Response is not null || obstacleManager.Response is not null)
                {
                    var collectibleResponse = collectibleManager.Response;
                    var navResponse = obstacleManager.Response;
                    collectibleManager.ClearResponse();
                    obstacleManager.ClearResponse();
                    responseCallback.Invoke((collectibleResponse, navResponse));
                    responseCallback = null;
                }
            }
        }
        
        /// <summary>
        /// Only collectible results produce text and sound here. Incorrect with ShouldCollect means
        /// the item was missed (ignoredIncorrectly). Incorrect without it means a wrong item was
        /// collected (collectedIncorrectly).
        /// </summary>
        protected override void ShowTrialFeedback(ITaskTrialFeedbackProperties feedback)
        {
            base.ShowTrialFeedback(feedback);
            GoNoGoTaskFeedbackProperties goNoGoFeedback = (GoNoGoTaskFeedbackProperties)feedback;
            if (goNoGoFeedback.HasCollectibleResult)
            {
                if (goNoGoFeedback.CollectibleCorrect)
                {
                    feedbackText.text = "Correct";
                    if (goNoGoFeedback.ShouldCollect)
                    {
                        soundAsset.PlayOneShotAudio(soundAsset.collectedCorrectly, soundAsset.collectCorrectlyVolume);
                    }
                    else
                    {
                        soundAsset.PlayOneShotAudio(soundAsset.ignoredCorrectly, soundAsset.ignoredCorrectlyVolume);
                    }
                }
                else
                {
                    feedbackText.text = "Incorrect";
                    if (goNoGoFeedback.ShouldCollect)
                    {
                        soundAsset.PlayOneShotAudio(soundAsset.ignoredIncorrectly, soundAsset.ignoredIncorrectlyVolume);
                    }
                    else
                    {
                        soundAsset.PlayOneShotAudio(soundAsset.collectedIncorrectly, soundAsset.collectedIncorrectlyVolume);
                    }
                }
                StartCoroutine(AnimateFeedback());
            }
        }

        /// <summary>
        /// Fades the text from opaque white to transparent over about one second of frame time;
        /// after 0.25 s, for example, alpha is 0.75. The final assignment hides it fully once the
        /// loop ends.
        /// </summary>
        private IEnumerator AnimateFeedback()
        {
            for (float t = 0; t < 1; t += Time.deltaTime)
            {
                feedbackText.color = new Color(1, 1, 1, 1 - t);
                yield return null;
            }

            feedbackText.color = Color.clear;
        }

        /// <summary>
        /// Passes the pause state to every component. Speed 0 stops the environment scroll, and
        /// unpausing restores the stage speed. The environment must already exist.
        /// </summary>
        public override void Pause(bool b)
        {
            base.Pause(b);
            environment.SetSpeed(b ? 0 : (float)gameProperties.Speed);
            obstacleManager.Pause(b);
            collectibleManager.Pause(b);
            player.Pause(b);
            laneArrows.Pause(b);
        }
        
        /// <summary>
        /// Keys not listed are ignored. submitStim and hideStim both remove the current collectible
        /// through DestroyStim(null), and the pause keys toggle one manager without touching the
        /// others.
        /// </summary>
        private void DoTutorialAction(string key)
        {
            switch (key)
            {
                case "MoveUp":
                    player.MoveUp();
                    break;
                case "MoveDown":
                    player.MoveDown();
                    break;
                case "MoveLeft":
                    player.MoveLeft();
                    break;
                case "MoveRight":
                    player.MoveRight();
                    break;
                case "submitStim":
                case "hideStim":
                    collectibleManager.DestroyStim(null);
                    break;
                case "hideControls":
                    controls.gameObject.SetActive(false);
                    break;
                case "showControls":
                    controls.gameObject.SetActive(true);
                    break;
                case "pauseObstacle":
                    obstacleManager.Pause(true);
                    break;
                case "unpauseObstacle":
                    obstacleManager.Pause(false);
                    break;
                case "pauseCollectible":
                    collectibleManager.Pause(true);
                    break;
                case "unpauseCollectible":
                    collectibleManager.Pause(false);
                    break;
            }
        }
    }
}
