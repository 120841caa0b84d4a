/*
 * Runs one progression session as a sub-battery controller. The constructor loads the scheme, or
 * the bundled default, and restores saved progress with this session's entries cleared.
 * InitializeAsync then loads the additive progression scene and its UI manager, and it must finish
 * before GetNextStageToRun is called. GetNextStageToRun alternates between a placeholder stage and
 * a stage the player picks in the UI, and it returns null once the player leaves the selection.
 * OnStageFinished records each real run. A "stageDoneShowFeedback" notification builds per-game
 * feedback, which is added to session totals and shown at the end if the session is complete.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Linq;
using ADHD.Progression.UI;
using RALNOFEN.Scripting;
using LightJson;
using CYVETIA.Core;
using TaskPattern;
using UnityEngine;
using UnityEngine.SceneManagement;

namespace ADHD.Progression.PART
{
    /// <summary>
    /// For running progression types that use the new ProgressionController interface!
    /// </summary>
    public class AdhdProgressionController : IProgressionSubBatteryController
    {
        private GlobalRuntimeContext scriptContext;
        private Guid serviceProviderContextId;
        private AdhdProgressionControllerProperties properties;
        private List<Stimuli.BatteryStageInfo> stages;
        private ProgressionScheme progressionScheme;
        /// <summary>
        /// Tracks which steps have finished runs. It is read when building the UI config and is
        /// saved again after every finished run and in CleanUp.
        /// </summary>
        private ProgressionSavedState savedState;
        private NotificationCenter notificationCenter;

        private AdhdProgressionLogger logger;

        private bool isLoading = false;

        private Scene persistentScene;
        private ProgressionUIManager uiManager;

        // Per-session feedback cumulative data,
        // to be used and updated after each run,
        // and shown at end of session feedback screen.
        private Dictionary<ProgressionFeedbackDataGame, ProgressionFeedbackCumulativeData> cumulativeFeedbackDatas = new ();

        /// <summary>
        /// True after a placeholder stage has been handed out. GetNextStageToRun uses it to
        /// alternate: false returns the placeholder, true shows the stage selection and then resets
        /// it to false once a step is chosen.
        /// </summary>
        private bool inDummyScene = false;

        private bool isQuitting = false;

        private ProgressionScheme.Step curProgressionStep;
        /// <summary>
        /// Makes a step's expectedNumberOfRuns count toward the cumulative expected total only
        /// once, however many feedback results that step reports.
        /// </summary>
        private bool curProgressionStepNumRunsAddedToFeedback = false;
        /// <summary>
        /// The step index chosen in the last selection, or -1 before any choice. OnStageFinished
        /// marks this index completed.
        /// </summary>
        private int curSelectedStepIndex = -1;
        private Stimuli.BatteryStageInfo curSelectedBatteryStage;

        /// <summary>
        /// The order of steps matters here. Saved data is loaded first, then this session's
        /// progress is cleared so the session restarts. The debug reset, if enabled, wipes
        /// everything after that. The session-start log therefore sees the state after both steps.
        /// </summary>
        public AdhdProgressionController(
           Stimuli.ProgressionSubBatteryStageInfo progressionSubBatteryStageInfo,
           AdhdProgressionControllerProperties properties,
           JsonValue progressionSchemeJson,
           List<Stimuli.BatteryStageInfo> stages,
           GlobalRuntimeContext scriptContext,
           Guid serviceProviderContextId
        )
        {
            this.properties = properties;
            this.scriptContext = scriptContext;
            this.serviceProviderContextId = serviceProviderContextId;
            this.stages = stages;

            logger = new AdhdProgressionLogger(progressionSubBatteryStageInfo, scriptContext);

            notificationCenter = new NotificationCenter();
            // Registers this notification center under the key "notificationCenter" in the given
            // service-provider context, which is also where the feedback listener below is
            // attached.
            GlobalServiceProvider.AddResourceToContext(serviceProviderContextId, "notificationCenter", notificationCenter);

            // The notification payload is expected to be a task output object;
            // ShowFeedbackForCurrentStage decides how to read it.
            notificationCenter.AddListener("stageDoneShowFeedback", new System.Action<object>(ShowFeedbackForCurrentStage));

            // If null, load default
            if (progressionSchemeJson.IsNull)
            {
                Debug.Log("No progression scheme JSON specified, loading default.");
                var jsonTextAsset = Resources.Load<TextAsset>("CYVETIA/Progression/defaultProgression");
                progressionSchemeJson = JsonValue.Parse(jsonTextAsset.text);
            }

            progressionScheme = new ProgressionScheme(progressionSchemeJson);
            savedState = new ProgressionSavedState(progressionScheme);
            savedState.LoadFromPlayerData(properties.ProgressSaveKey);
            // Remove session-local progress in saved state,
            // so we'll be starting from the beginning
            savedState.ClearProgressForSession(properties.ProgressionSessionId); 

            if (properties.DebugOptions is AdhdProgressionDebugPropertiesGroup debugProperties){

                // Reset saved data
                if(debugProperties.ResetSavedData){
                    savedState.Clear();
                }
            }

            logger.LogSessionStarting(savedState);
        }

        /// <summary>
        /// The scene is loaded additively so that it stays alongside the stage scenes. The UI
        /// manager is found in it and set up with the current scheme and saved state.
        /// </summary>
        public async Task InitializeAsync()
        {
            string sceneName = properties.ProgressionSceneName;

            // first, asynchronously load the scene
            AsyncOperation loadOperation = SceneManager.LoadSceneAsync(sceneName, LoadSceneMode.Additive) ?? throw new Exception($"Failed to load scene {sceneName}");
            // The null-coalescing throw reports the case where LoadSceneAsync returns no
            // operation.
            await loadOperation;

            persistentScene = SceneManager.GetSceneByName(sceneName);

            // then, initialize widget systems
            uiManager = persistentScene.GetComponentInChildren<ProgressionUIManager>(false);
            uiManager.Initialize(GetCurrentProgressionUIConfig());
        }

        /// <summary>
        /// A null return means there is nothing more to run: the scene is not loaded, the player
        /// left the selection, or the chosen step is missing. For example, the first call returns
        /// the placeholder; the second shows the selection, and if the player picks index 2, it
        /// returns that step's stage and resets the flag so the third call returns a placeholder
        /// again.
        /// </summary>
        public async Task<Stimuli.BatteryStageInfo> GetNextStageToRun()
        {
            if (persistentScene.isLoaded == false)
            {
                Debug.LogError("Scene is not loaded!?");
                return null;
            }

            // HACK
            // Show a fake info loaded scene as a loading step, because need to wait for the iris wipe between battery-stage-select scene
            // to the first progression StageInfo scene...
            if (inDummyScene == false)
            {
                inDummyScene = true;
                var info = CreateDummyStageInfo();
                return info;
            }

            // Configure UI to show progression scheme and progress details
            curSelectedStepIndex = await ShowStageSelection();
            if (curSelectedStepIndex < 0)
            {
                // Before ending, show cumulative feedback
                if (savedState.IsSessionCompleted(properties.ProgressionSessionId))
                {
                    await ShowFeedbackForSession();
                }

                logger.LogEnd(savedState);
                return null;
            }

            // The selection is minimized before the chosen step is looked up and returned.
            await MinimizeStageSelection();

            curProgressionStep = progressionScheme.GetStep(properties.ProgressionSessionId, curSelectedStepIndex);

            if (curProgressionStep == null)
            {
                Debug.LogError("Cannot find step in progression!");
                return null;
            }
            
            // Each newly chosen step may add its expected run count to the feedback totals once.
            curProgressionStepNumRunsAddedToFeedback = false;
            
            // If the step names no sub-battery stage, it is picked by position in stages.
            // Otherwise it is matched by label, and FindSubbatteryStageWithName throws if no stage
            // has that label.
            curSelectedBatteryStage = string.IsNullOrEmpty(curProgressionStep.subbatteryStageName) ? 
                                            stages[curProgressionStep.subbatteryStageIndex] : 
                                            FindSubbatteryStageWithName(curProgressionStep.subbatteryStageName);

            logger.LogStartStep(curProgressionStep);

            // Set back to false so that the next call hands out a placeholder before showing the
            // selection again.
            inDummyScene = false;

            return curSelectedBatteryStage;
        }

        /// <summary>
        /// General battery stages are matched by StageLabel; every other stage type is matched by
        /// DisplayName.
        /// </summary>
        private static string GetSubbatteryStageName(Stimuli.BatteryStageInfo batteryStage)
        {
            if (batteryStage is Stimuli.GeneralBatteryStageInfo generalStageInfo)
                return generalStageInfo.StageLabel;

            return batteryStage.DisplayName;
        }

        /// <summary>
        /// Returns the first stage whose label matches, so if two stages share a label, the earlier
        /// one in stages is used.
        /// </summary>
        private Stimuli.BatteryStageInfo FindSubbatteryStageWithName(string subbatteryStageName)
        {
            var result = stages.FirstOrDefault(x => GetSubbatteryStageName(x) == subbatteryStageName);
            if (result == null) throw new Exception("Missing battery stage " + subbatteryStageName);
            return result;
        }

        /// <summary>
        /// The placeholder has no precursor and no target frame rate. OnStageFinished recognises it
        /// by type and records nothing for it.
        /// </summary>
        private Stimuli.AdhdProgressionDummyTaskStageInfo CreateDummyStageInfo()
        {
            return new Stimuli.AdhdProgressionDummyTaskStageInfo()
            {
                StagePrecursor = new Stimuli.NoStagePrecursor(),
                StageTargetFrameRate = new Stimuli.NoStageTargetFrameRate(),
            };
        }

        // Open the stage selection, and wait until the player makes a choice or backs out
        private async Task<int> ShowStageSelection()
        {
            // Task to wait for selection outcome
            var tsc = new TaskCompletionSource<int>();

            // If the UI calls back more than once, TrySetResult keeps the first index and ignores
            // the rest.
            uiManager.Show(GetCurrentProgressionUIConfig(), stepIndex =>
            {
                tsc.TrySetResult(stepIndex);
            });

            // Wait for selection outcome
            await tsc.Task;

            // The task has already completed at this point, so reading Result does not block.
            return tsc.Task.Result;
        }

        private async Task MinimizeStageSelection()
        {
            // Task to wait for selection outcome
            var tsc = new TaskCompletionSource<int>();

            // The int result is only a signal that the minimize has finished; its value of 0 is
            // never read.
            uiManager.Minimize(() =>
            {
                tsc.TrySetResult(0);
            });
            
            // Wait for selection outcome
            await tsc.Task;
        }


        /// <summary>
        /// Collects the scheme, the saved state, the session id and the two progress-bar numbers
        /// from EndSessionProperties. It is used both to initialize the UI and to show the
        /// selection.
        /// </summary>
        private ProgressionUIConfig GetCurrentProgressionUIConfig()
        {
            return new ProgressionUIConfig()
            {
                progressionScheme = progressionScheme,
                progressionSessionId = properties.ProgressionSessionId,
                savedState = savedState,
                progressCurSessionNumber = properties.EndSessionProperties.ProgressBarCurrentSession,
                progressMaxSessionNumber = properties.EndSessionProperties.ProgressBarMaxSession
            };
        }

        /// <summary>
        /// Each real run marks the last selected step as having one more completed run and writes
        /// the saved state straight away. The placeholder stage returns before anything is changed.
        /// </summary>
        public async Task OnStageFinished(Stimuli.BatteryStageInfo stageInfo)
        {
            // do not record that a run has finished if it's the dummy stageinfo
            if (stageInfo is Stimuli.AdhdProgressionDummyTaskStageInfo)
                return;

            // 1. Set that one run for this step is completed
            savedState.SetStepCompleted(properties.ProgressionSessionId, curSelectedStepIndex);    

            // 2. Save progression data to player data json
            savedState.SaveToPlayerData(properties.ProgressSaveKey);

            // Done
        }

        private void ShowFeedbackForCurrentStage(object data)
        {
            // Null data returns without posting "feedbackDone". A payload of an unrecognised type,
            // below, does post it right away.
            if (data == null) return;
            
            ProgressionFeedbackData feedbackData;

            // Each known output type sets the game, labels and value texts. For example, an N-back
            // output with CorrectAndClickedCount 7 and HighestDifficulty 3 shows "7" items and a
            // score of "3". The PolyRules and GoNoGo scores use one decimal place, so a TotalScore
            // of 12.34 shows as 12.3.
            if (data is CoreNBack.CoreNBackTaskOutput nbackData)
            {
                feedbackData = new ProgressionFeedbackData()
                {
                    game = ProgressionFeedbackDataGame.NBack,
                    sectionLabel = "NBack",
                    itemsLabel = "Items Collected",
                    scoreLabel = "Attention Score",
                    itemsValueText = nbackData.CorrectAndClickedCount.ToString(),
                    scoreValueText = nbackData.HighestDifficulty.ToString(),
                    taskOutput = nbackData,
                    collectedItemVariant = 0			                    // Can get from the runnable
                };
            }
            else if (data is RecollectSpan.RecollectSpanTaskOutput spanData)
            {
                feedbackData = new ProgressionFeedbackData()
                {
                    game = ProgressionFeedbackDataGame.Span,
                    sectionLabel = "Span",
                    itemsLabel = "Items Collected",
                    scoreLabel = "Memory Score",
                    itemsValueText = spanData.ItemsCollected.ToString(),
                    scoreValueText = spanData.HighestDifficulty.ToString(),
                    taskOutput = spanData,
                    collectedItemVariant = 1			                    // Can get from the runnable
                };
            }
            else if (data is PolyRules.PolyRulesTaskOutput polyRulesData)
            {
                feedbackData = new ProgressionFeedbackData()
                {
                    game = ProgressionFeedbackDataGame.PolyRules,
                    sectionLabel = "PolyRules",
                    itemsLabel = "Items Collected",
                    scoreLabel = "Flexibility Score",
                    itemsValueText = polyRulesData.CorrectCount.ToString(),
                    scoreValueText = polyRulesData.TotalScore.ToString("F1"),
                    taskOutput = polyRulesData,
                    collectedItemVariant = 0
                };
            }
            else if (data is GoNoGo.GoNoGoTaskOutput goNoGoData)
            {
                feedbackData = new ProgressionFeedbackData()
                {
                    game = ProgressionFeedbackDataGame.GoNoGo,
                    sectionLabel = "GoNoGo",
                    itemsLabel = "Items Collected",
                    scoreLabel = "Inhibition Score",
                    itemsValueText = goNoGoData.CollectibleCorrectCount.ToString(), 
                    scoreValueText = goNoGoData.TotalScore.ToString("F1"), 
                    taskOutput = goNoGoData,
                    collectedItemVariant = 0
                };
            }
            else
            {
                Debug.LogWarning("No feedback data provided, skipping feedback.");
                DoneFeedbackForCurrentStage();
                return;
            }

            // Update session cumulative data
            var cumulativeFeedbackData = AccumulateFeedbackData(feedbackData);

            // The totals are updated before the screen is shown, so the count passed on includes
            // this run. The second N-back output of the session shows 2 against the current step's
            // expectedNumberOfRuns. The count is per game across the whole session, not per step.
            logger.LogFeedback(feedbackData);

            // Show feedback screen
            uiManager.ShowEndStageFeedback(feedbackData, cumulativeFeedbackData.taskOutputs.Count, curProgressionStep.expectedNumberOfRuns, DoneFeedbackForCurrentStage);            
        }

        /// <summary>
        /// Keeps one entry per game. Its labels and item variant come from the first output of that
        /// game, and its value texts stay empty until ShowFeedbackForSession fills them. Every new
        /// entry is given an output straight away, so no entry's list is ever empty.
        /// </summary>
        private ProgressionFeedbackCumulativeData AccumulateFeedbackData(ProgressionFeedbackData feedbackData)
        {
            ProgressionFeedbackCumulativeData cumulativeFeedbackData;
            if(!cumulativeFeedbackDatas.TryGetValue(feedbackData.game, out cumulativeFeedbackData))
            {
                cumulativeFeedbackData = new ProgressionFeedbackCumulativeData()
                {
                    game = feedbackData.game,
                    scoreLabel = feedbackData.scoreLabel,
                    itemsLabel = feedbackData.itemsLabel,
                    scoreValueText = "",
                    itemsValueText = "",
                    totalNumExpectedRuns = 0,
                    taskOutputs = new List<ITaskOutput>(),
                    collectedItemVariant = feedbackData.collectedItemVariant
                };

                cumulativeFeedbackDatas.Add(feedbackData.game, cumulativeFeedbackData);
            }

            cumulativeFeedbackData.taskOutputs.Add(feedbackData.taskOutput);

            // For example, two N-back steps expecting 3 and 2 runs give a total of 5 expected
            // runs, however many outputs each step reports.
            if (curProgressionStepNumRunsAddedToFeedback == false) {
                cumulativeFeedbackData.totalNumExpectedRuns += curProgressionStep.expectedNumberOfRuns;
                curProgressionStepNumRunsAddedToFeedback = true;
            }

            return cumulativeFeedbackData;
        }

        /// <summary>
        /// Posts "feedbackDone" with no payload.
        /// </summary>
        private void DoneFeedbackForCurrentStage()
        {
            notificationCenter.PostNotification("feedbackDone", null, null);
        }

        /// <summary>
        /// Builds the session summary from all outputs of each game. N-back and Span sum the items
        /// and average the highest difficulty to one decimal place, so difficulties 2 and 3 give
        /// "2.5". PolyRules and GoNoGo get their scores from their own CalculateSessionScore, and
        /// PolyRules also receives the expected run total. Each entry holds only outputs of its own
        /// game, which is why the casts match.
        /// </summary>
        private async Task ShowFeedbackForSession()
        {
            foreach (var feedbackData in cumulativeFeedbackDatas.Values)
            {
                switch (feedbackData.game) 
                {
                    case ProgressionFeedbackDataGame.NBack:
                        var nbackData = feedbackData.taskOutputs.Cast<CoreNBack.CoreNBackTaskOutput>().ToList();
                        feedbackData.itemsValueText = nbackData.Sum(x => x.CorrectAndClickedCount).ToString();
                        feedbackData.scoreValueText = nbackData.Average(x => x.HighestDifficulty).ToString("F1");
                        break;
                    case ProgressionFeedbackDataGame.Span:
                        var spanData = feedbackData.taskOutputs.Cast<RecollectSpan.RecollectSpanTaskOutput>().ToList();
                        feedbackData.itemsValueText = spanData.Sum(x => x.ItemsCollected).ToString();
                        feedbackData.scoreValueText = spanData.Average(x => x.HighestDifficulty).ToString("F1");
                        break;
                    case ProgressionFeedbackDataGame.PolyRules:
                        var polyRulesData = feedbackData.taskOutputs.Cast<PolyRules.PolyRulesTaskOutput>().ToList();
                        feedbackData.itemsValueText = polyRulesData.Sum(x => x.CorrectCount).ToString();
                        feedbackData.scoreValueText = PolyRules.PolyRulesTaskOutput.CalculateSessionScore(polyRulesData, feedbackData.totalNumExpectedRuns).ToString("F1");
                        break;
                    case ProgressionFeedbackDataGame.GoNoGo:
                        var goNoGoData = feedbackData.taskOutputs.Cast<GoNoGo.GoNoGoTaskOutput>().ToList();
                        feedbackData.itemsValueText = goNoGoData.Sum(x => x.CollectibleCorrectCount).ToString();
                        feedbackData.scoreValueText = GoNoGo.GoNoGoTaskOutput.CalculateSessionScore(goNoGoData).ToString("F1");
                        break;
                }
            }

            var values = cumulativeFeedbackDatas.Values.ToList();
            // Logged after the value texts are filled in, so the log holds the session totals.
            logger.LogSessionFeedback(values);

            var tsc = new TaskCompletionSource<int>();

            uiManager.ShowSessionFeedback(values, () => 
            {
                tsc.TrySetResult(0);
            });

            // Returns only after the UI reports that the session feedback screen is done.
            await tsc.Task;
        }

        /// <summary>
        /// Saves progress again and starts unloading the progression scene. The unload is not
        /// awaited.
        /// </summary>
        public void CleanUp()
        {
            // Saves progress for the session on clean up,
            // in case if the game gets closed unexpectedly,
            // the user won't lose their progress
            savedState.SaveToPlayerData(properties.ProgressSaveKey);

            // Unload the persistent scene if loaded
            if (persistentScene.isLoaded)
                SceneManager.UnloadSceneAsync(persistentScene);
        }
    }
}
