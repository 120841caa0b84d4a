/*
 * Runs a timed contour-task session: it picks each contour test from a progression scheme, shifts
 * difficulty from pass/fail results, and keeps the player's stage, level and score between
 * sessions. The constructor resolves the scheme and four stage templates, restores SavedState and
 * calls AdvanceToNextTest so that a node is ready. The host then alternates between two calls.
 * GetNextStageToRun returns queued results screens first and otherwise a cloned task stage built
 * from the current test. OnStageFinished scores that task, moves difficultyModifier and advances
 * the node and test indices. When the session time runs out, FinalizeSessionResults awards a
 * medal, moves the stage index by scheme type and saves; after that, GetNextStageToRun drains the
 * queued screens and returns null.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RALNOFEN.Analysis;
using RALNOFEN.MathU;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using LightJson;
using Stimuli;
using UnityEngine;

namespace Vision.PART
{
    public class ContourProgressionController : IProgressionSubBatteryController
    {
        /// <summary>
        /// Progress kept between sessions as one JSON object under a single PlayerData key. The
        /// controller changes it in place through the savedState field, including the stage index
        /// through curProgStageIndex.
        /// </summary>
        public struct SavedState
        {
            /// <summary>
            /// Key names inside the saved JSON object; data saved under other names would load as
            /// defaults.
            /// </summary>
            private const string ProgressionStageIndexSaveKey = "Stage";
            private const string ProgressionRollbackCounterSaveKey = "RollbackCounter";
            private const string ProgressionRollbackStageSaveKey = "RollbackStage";
            private const string LevelSaveKey = "Level";
            private const string ScoreSaveKey = "Score";

            public int ProgStageIndex;
            public int RollbackCounter;
            /// <summary>
            /// Stage index from which the last two-stage rollback happened, used to stop a second
            /// rollback from that same stage.
            /// </summary>
            public int LastRollbackStage;
            public float Level;
            public int Score;

            /// <summary>
            /// Packs all five fields into one object and passes it to PlayerData under saveKey.
            /// </summary>
            public void SaveToPlayerData(string saveKey)
            {
                string progressionJsonPlayerDataKey = saveKey;
                var jsonObj = new JsonObject();
                jsonObj.Add(ProgressionStageIndexSaveKey, ProgStageIndex);
                jsonObj.Add(ProgressionRollbackCounterSaveKey, RollbackCounter);
                jsonObj.Add(ProgressionRollbackStageSaveKey, LastRollbackStage);
                jsonObj.Add(LevelSaveKey, Level);
                jsonObj.Add(ScoreSaveKey, Score);

                PlayerData.SetJsonValue(progressionJsonPlayerDataKey, jsonObj);
            }

            /// <summary>
            /// Absent data or absent keys fall back to defaults: stage 0, both rollback fields 0,
            /// score 0 and Level 1.0, so a first-time player starts at the first stage.
            /// </summary>
            public void LoadFromPlayerData(string saveKey)
            {
                var jsonObj = PlayerData.GetJsonValue(saveKey, new JsonObject()).AsJsonObject;
                ProgStageIndex = jsonObj.GetIntOrDefault(ProgressionStageIndexSaveKey, 0);
                RollbackCounter = jsonObj.GetIntOrDefault(ProgressionRollbackCounterSaveKey, 0);
                LastRollbackStage = jsonObj.GetIntOrDefault(ProgressionRollbackStageSaveKey, 0);
                Level = (float)jsonObj.GetNumberOrDefault(LevelSaveKey, 1.0d);
                Score = jsonObj.GetIntOrDefault(ScoreSaveKey, 0);
            }

            /// <summary>
            /// Built for logging only; two keys are spelled out and differ from the save keys, so
            /// the log format and the save format are not interchangeable.
            /// </summary>
            public JsonObject ToLogObject()
            {
                var jsonObj = new JsonObject();
                jsonObj.Add("ProgressionStageIndex", ProgStageIndex);
                jsonObj.Add(ProgressionRollbackCounterSaveKey, RollbackCounter);
                jsonObj.Add("LastRollbackStage", LastRollbackStage);
                jsonObj.Add(LevelSaveKey, Level);
                jsonObj.Add(ScoreSaveKey, Score);

                return jsonObj;
            }
        }

        private GlobalRuntimeContext scriptContext;
        private ContourProgressionControllerProperties properties;
        private ContourProgressionLogger logger;

        private GaborContourTaskStageInfo contourStageTemplate;
        private VisionResultsStageInfo taskResultsStageTemplate;
        private VisionResultsStageInfo modeResultsStageTemplate;
        private VisionResultsStageInfo sessionResultsStageTemplate;

        /// <summary>
        /// Loaded in the constructor and written back only at the end of FinalizeSessionResults;
        /// being a struct field, it is updated in place, so every edit lands in the copy that gets
        /// saved.
        /// </summary>
        private SavedState savedState;

        private ContourProgressionScheme scheme;
        /// <summary>
        /// Forwards to savedState so that stage changes are persisted with the rest of the saved
        /// data.
        /// </summary>
        private int curProgStageIndex { get => savedState.ProgStageIndex; set => savedState.ProgStageIndex = value; }
        private IContourProgressionStage curProgStage;
        /// <summary>
        /// -1 means no cycling node has been chosen yet; AdvanceToNextTest turns it into 0 on first
        /// use. Only cycling stages change it.
        /// </summary>
        private int curProgNodeIndex = -1;
        private ContourProgressionNode curProgNode;
        /// <summary>
        /// Position within curProgNode.ContourTests; AdvanceToNextTest wraps it to 0 when it passes
        /// the end and then picks a new node.
        /// </summary>
        private int curProgNodeTestIndex;
        /// <summary>
        /// Test handed out by the last GetNextStageToRun; OnStageFinished reads its Parameter and
        /// PassThreshold, so a task's result must come in before the next task is requested.
        /// </summary>
        private ContourProgressionNode.TestParams curTestParams;

        /// <summary>
        /// Results screens waiting to be shown; GetNextStageToRun empties this before it issues any
        /// further task.
        /// </summary>
        private Queue<VisionResultsStageInfo> queuedResultsScreens = new Queue<VisionResultsStageInfo>();

        /// <summary>
        /// Negative means the session clock has not started; the first GetNextStageToRun sets it,
        /// so time before that call is not counted.
        /// </summary>
        private double startTime = -1.0d;

        /// <summary>
        /// Latched true once IsDone reports the time is up; after that OnStageFinished ignores
        /// stages and no new task is built.
        /// </summary>
        private bool isDone;
        private int difficultyModifier; // -1, 0, or 1, adjusts the difficulty of the upcoming tests

        /// <summary>
        /// Feed the session win rate; only tasks finished at certain difficultyModifier values are
        /// counted, as traced in OnStageFinished.
        /// </summary>
        private int successfulTaskCount;
        private int totalTaskCount;
        /// <summary>
        /// Medal counts summed over tasks for the game-mode screen; they are added only in
        /// EnqueueResultsStage, so they stay zero when task results screens are turned off.
        /// </summary>
        private int totalGoldCount;
        private int totalSilverCount;
        private int totalBronzeCount;
        private int totalMissCount;

        /// <summary>
        /// Throws if the scheme ID or any of the four templates cannot be resolved, or if the stage
        /// index is out of range. Templates are matched by DisplayName and cast with 'as', so a
        /// stage with the right name but the wrong type counts as missing.
        /// </summary>
        public ContourProgressionController(ProgressionSubBatteryStageInfo progressionSubBatteryStageInfo,
                                            ContourProgressionControllerProperties properties,
                                            JsonValue progressionSchemeJson,
                                            List<BatteryStageInfo> stages,
                                            GlobalRuntimeContext scriptContext,
                                            System.Guid serviceProviderContextId)
        {
            this.properties = properties;
            this.scriptContext = scriptContext;
            this.logger = new ContourProgressionLogger(progressionSubBatteryStageInfo, scriptContext);

            if (progressionSchemeJson.IsNull)
            {
                Debug.Log("No sightseeing contour progression scheme JSON specified, loading default progression.");
                // Falls back to the bundled default scheme resource when no JSON is given.
                progressionSchemeJson = JsonValue.Parse(Resources.Load<TextAsset>($"Sightseeing/Progressions/defaultProgression").text);
            }

            var allSchemes = new ContourProgressionSchemeCollection(progressionSchemeJson);
            if (!allSchemes.ProgressionSchemes.TryGetValue(this.properties.ProgressionSchemeId, out scheme))
            {
                throw new System.Exception($"Cannot find progression scheme with ID {properties.ProgressionSchemeId}");
            }

            contourStageTemplate = stages.FirstOrDefault(x => x.DisplayName == this.properties.ContourTaskStageName) as GaborContourTaskStageInfo;
            if (contourStageTemplate == null)
            {
                throw new System.Exception($"Cannot find stage with contour stage template with name {this.properties.ContourTaskStageName} in subbattery.");
            }

            taskResultsStageTemplate = stages.FirstOrDefault(x => x.DisplayName == this.properties.TaskResultsStageName) as VisionResultsStageInfo;
            if (taskResultsStageTemplate == null)
            {
                throw new System.Exception($"Cannot find stage with results stage template with name {this.properties.TaskResultsStageName} in subbattery.");
            }

            modeResultsStageTemplate = stages.FirstOrDefault(x => x.DisplayName == this.properties.ModeResultsStageName) as VisionResultsStageInfo;
            if (modeResultsStageTemplate == null)
            {
                throw new System.Exception($"Cannot find stage with results stage template with name {this.properties.ModeResultsStageName} in subbattery.");
            }

            sessionResultsStageTemplate = stages.FirstOrDefault(x => x.DisplayName == this.properties.SessionResultsStageName) as VisionResultsStageInfo;
            if (sessionResultsStageTemplate == null)
            {
                throw new System.Exception($"Cannot find stage with results stage template with name {this.properties.SessionResultsStageName} in subbattery.");
            }

            // Restored before the debug override so that the override wins; the overridden index
            // is also what gets saved when the session ends.
            savedState.LoadFromPlayerData(properties.ProgressSaveKey);

            // Might be overridden by the debug settings
            if (properties.DebugOptions is ContourProgressionDebugPropertiesGroup debugProperties)
            {
                curProgStageIndex = debugProperties.DebugStageIndex;
            }

            // Rejects saved or debug indices outside the scheme, for example 5 in a five-stage
            // scheme, where 0 to 4 are valid.
            if (curProgStageIndex < 0 || curProgStageIndex >= scheme.Stages.Count)
            {
                throw new System.Exception($"{curProgStageIndex} is not a valid progression stage index");
            }

            curProgStage = scheme.Stages[curProgStageIndex];

            logger.LogSessionStarting(savedState);

            // Primes curProgNode: the test index goes from 0 to 1, and because curProgNode is null
            // it resets to 0 and the stage's first node is selected.
            AdvanceToNextTest();
        }

        public async Task InitializeAsync()
        {
            // Nothing to initialize
        }

        /// <summary>
        /// Called repeatedly by the host. Order of priority: queued results screens, then a new
        /// task while the session runs, then null once the session is finished and the queue is
        /// empty.
        /// </summary>
        public async Task<BatteryStageInfo> GetNextStageToRun()
        {
            if (startTime < 0.0d)
            {
                startTime = Epoch.Time;
            }

            if (queuedResultsScreens.Count != 0)
            {
                var resultsScreen = queuedResultsScreens.Dequeue();
                logger.LogShowResultsStage(resultsScreen);
                return resultsScreen;
            }

            if (!isDone)
            {
                // Progression proceeds node-wise. Each node presents a single test from one or more tasks.
                curTestParams = GetCurrentTest();

                // Generate the task stage as the template with certain attributes overridden
                var taskStage = contourStageTemplate.Clone();
                // Only these five fields come from the progression; everything else keeps the
                // template's values.
                taskStage.Contour = curTestParams.Contour;
                taskStage.Parameter = curTestParams.Parameter;
                taskStage.Regeneration = curTestParams.Regeneration;
                taskStage.InducerMultiplier = curTestParams.InducerMultiplier;
                taskStage.EnableDistractor = curTestParams.Distractors;

                // Applied only when the override group is selected; the null group fails this type
                // test, and the template's ReversalCount, Duration and MaxTrials stay in place.
                if (properties.ContourTaskPropertiesOverride is OverrideContourTaskPropertiesGroup overrideProperties)
                {
                    taskStage.ReversalCount = overrideProperties.ReversalCount;
                    taskStage.Duration = overrideProperties.Duration;
                    taskStage.MaxTrials = overrideProperties.MaxTrials;
                }

                logger.LogStartTaskStage(taskStage, curProgStageIndex, curProgNodeIndex, curProgNodeTestIndex, difficultyModifier);

                return taskStage;
            }

            logger.LogEnd();
            return null;
        }

        /// <summary>
        /// Basic and adaptive stages get the node's test unchanged; cycling stages get it passed
        /// through WithAlteredParams with arguments picked from the current modifier.
        /// </summary>
        private ContourProgressionNode.TestParams GetCurrentTest()
        {
            var testParams = curProgNode.ContourTests[curProgNodeTestIndex];

            // Cycling tasks may alter each test according to the player's success
            if (curProgStage is CyclingContourProgressionStage)
            {
                // Modifier 1 gives 0.75 with orientation regeneration, -1 gives 1.25 with none,
                // and 0 gives 1.0 with none, so a cycling test reflects the modifier at once
                // rather than waiting for the next node.
                if (difficultyModifier >= 1)
                {
                    testParams = testParams.WithAlteredParams(0.75d, ContourRegeneration.Orientation);
                }
                else if (difficultyModifier <= -1)
                {
                    testParams = testParams.WithAlteredParams(1.25d, ContourRegeneration.None);
                }
                else
                {
                    testParams = testParams.WithAlteredParams(1.0d, ContourRegeneration.None);
                }
            }

            return testParams;
        }

        /// <summary>
        /// Scores a finished contour task and advances the progression. Other stage types, such as
        /// results screens, skip the scoring but still reach the time check at the end, so a
        /// session can also end after a results screen.
        /// </summary>
        public async Task OnStageFinished(BatteryStageInfo stageInfo)
        {
            if (isDone)
            {
                return;
            }

            if (stageInfo is GaborContourTaskStageInfo contourStageInfo)
            {
                // Threshold the task wrote into the script context under its ThresholdOutKey.
                double finalResult = scriptContext.GetExistingValue<double>(contourStageInfo.ThresholdOutKey);

                // Figure out whether an adaptive task was passed or failed by checking the threshold result and comparing it
                // against the pass threshold from the node's test parameters
                var outcome = false;
                // The 1e-6 tolerance lets a result equal to the threshold count as a pass despite
                // rounding; any parameter not listed throws.
                switch (curTestParams.Parameter)
                {
                    case ContourAdaptiveParameter.Bumpiness:
                    case ContourAdaptiveParameter.Distance:
                    {
                        // These parameters converge upwards
                        outcome = finalResult >= curTestParams.PassThreshold - 1e-6;
                        break;
                    }


                    case ContourAdaptiveParameter.Count:
                    {
                        // This parameter converges downwards
                        outcome = finalResult <= curTestParams.PassThreshold + 1e-6;
                        break;
                    }

                    default:
                    {
                        throw new System.NotImplementedException();
                    }
                }

                // Special end condition for the Easy Comprehension subschemes (usecase Slow Starter).
                // If the player does poorly enough, we stop showing tests unless they actually do so well the difficulty
                // goes back up above zero. This is to reduce user frustration and demotivation.
                var isPlayerStuckAtEasyComprehension = curProgStageIndex == 0 &&
                                                       System.Math.Abs(finalResult - LayeredLinearStaircaseAlgorithm.VeryLowThresholdValue) < 1e-6 &&
                                                       difficultyModifier >= 0; // This value is zero when the player increases difficultly for the first time

                // Traced from 0: a pass is counted (total and success +1) and moves to 1; a pass
                // at 1 is counted and stays 1 after the clamp; a fail at 1 is not counted and
                // drops to 0; a fail at 0 is counted and drops by two to -2, clamped to -1; a pass
                // at -1 is not counted and returns to 0; a fail at -1 is counted and stays -1.
                if (outcome)
                {
                    if (difficultyModifier >= 0)
                    {
                        totalTaskCount++;
                        successfulTaskCount++;
                    }

                    difficultyModifier++;
                }
                else
                {
                    if (difficultyModifier <= 0)
                    {
                        totalTaskCount++;
                        difficultyModifier--;
                    }

                    difficultyModifier--;
                }

                // Keeps the modifier within -1..1, the only values that node selection and
                // GetCurrentTest branch on.
                difficultyModifier = Mathf.Clamp(difficultyModifier, -1, 1);

                logger.LogFinishTaskStage(finalResult, curTestParams.PassThreshold, outcome, successfulTaskCount, totalTaskCount, difficultyModifier);

                // Queued before the time check below, so the last task's screen is shown ahead of
                // the mode and session screens.
                if (properties.ShowTaskResultsScreen)
                {
                    EnqueueResultsStage(contourStageInfo);
                }

                // When stuck, the indices stay put, so the next task is built from the same node
                // test.
                if (!isPlayerStuckAtEasyComprehension)
                {
                    // Increment in-game progression counters
                    AdvanceToNextTest();
                }
            }

            // IsDone depends only on time and is checked only when a stage finishes, so a running
            // task always completes and a session can run past TotalSessionTime. isDone is latched
            // and tested at the top, so FinalizeSessionResults runs once.
            isDone = IsDone();
            if (isDone)
            {
                FinalizeSessionResults();
            }
        }

        /// <summary>
        /// Steps to the next test in the current node. When the node is used up, or none is set
        /// yet, it restarts at test 0 and chooses a node by stage type. Nodes change only at these
        /// boundaries, so for adaptive stages a change of difficulty affects which node is chosen
        /// only after the current node's tests run out.
        /// </summary>
        private void AdvanceToNextTest()
        {
            // This isn't loop code, this function is called only a handful of times!
            curProgNodeTestIndex++;
            if (curProgNode == null || curProgNodeTestIndex >= curProgNode.ContourTests.Count)
            {
                curProgNodeTestIndex = 0;
                switch (curProgStage)
                {
                    case BasicContourProgressionStage basicStage:
                    {
                        // A basic stage has one node, repeated for the whole session.
                        curProgNode = basicStage.Node;
                        break;
                    }

                    // Adaptive difficulty = each stage has three sequential nodes of varying difficulty
                    case AdaptiveContourProgressionStage adaptiveStage:
                    {
                        // Uses the modifier at the moment the previous node ran out: 1 picks the
                        // hard node, -1 the easy one and 0 the medium one.
                        if (difficultyModifier >= 1)
                        {
                            curProgNode = adaptiveStage.HardNode;
                        }
                        else if (difficultyModifier <= -1)
                        {
                            curProgNode = adaptiveStage.EasyNode;
                        }
                        else
                        {
                            curProgNode = adaptiveStage.MediumNode;
                        }
                        break;
                    }

                    // With Cycling difficulty, the difficulty can change throughout the nodes tests
                    case CyclingContourProgressionStage cyclingStage:
                    {
                        // Round-robin over the stage's nodes: with three nodes the index runs 0,
                        // 1, 2, 0 and so on.
                        if (curProgNodeIndex < 0)
                        {
                            curProgNodeIndex = 0;
                        }
                        else
                        {
                            curProgNodeIndex = (curProgNodeIndex + 1) % cyclingStage.Nodes.Count;
                        }
                        curProgNode = cyclingStage.Nodes[curProgNodeIndex];
                        break;
                    }

                    default:
                    {
                        throw new System.NotImplementedException();
                    }
                }
            }
        }

        /// <summary>
        /// Reads this task's medal counts from the script context, adds them to the session totals
        /// and queues a task results screen cloned from the template.
        /// </summary>
        private void EnqueueResultsStage(GaborContourTaskStageInfo contourStageInfo)
        {
            var goldCount = scriptContext.GetExistingValue<int>(contourStageInfo.GoldCountKey);
            var silverCount = scriptContext.GetExistingValue<int>(contourStageInfo.SilverCountKey);
            var bronzeCount = scriptContext.GetExistingValue<int>(contourStageInfo.BronzeCountKey);
            var missCount = scriptContext.GetExistingValue<int>(contourStageInfo.MissCountKey);

            totalGoldCount += goldCount;
            totalSilverCount += silverCount;
            totalBronzeCount += bronzeCount;
            totalMissCount += missCount;

            var resultsStage = taskResultsStageTemplate.Clone();
            resultsStage.Results = new VisionTaskResultsGroup()
            {
                GoldCount = goldCount,
                SilverCount = silverCount,
                BronzeCount = bronzeCount,
                MissCount = missCount
            };

            queuedResultsScreens.Enqueue(resultsStage);
        }

        /// <summary>
        /// TotalSessionTime is in seconds and is scaled by 1000 to the units of Epoch.Time; with
        /// the default of 300 s the session ends once more than 300000 has passed since startTime.
        /// </summary>
        protected bool IsDone()
        {
            var currTime = Epoch.Time;

            return currTime - startTime > properties.TotalSessionTime * 1000.0d;
        }

        /// <summary>
        /// Runs once at session end. It derives the medal from the win rate, queues the mode and
        /// session screens, updates level and score, moves the stage index by scheme type, then
        /// saves.
        /// </summary>
        private void FinalizeSessionResults()
        {
            // Number of successful tasks over the possible number of tasks
            var overallWinRate = (float)successfulTaskCount / totalTaskCount;

            // Award a new medal based on the overall session win rate
            Medal overallMedal;
            // Thresholds are strict: with the defaults 0.8 and 0.7, 9 of 10 tasks (0.9) earns gold
            // and 3 of 4 (0.75) earns silver. If no task was counted, 0f/0 gives NaN, both
            // comparisons fail and the medal is bronze; Miss is never awarded here.
            if (overallWinRate > properties.ScoreConfig.GoldWinRateThreshold)
            {
                overallMedal = Medal.Gold;
            }
            else if (overallWinRate > properties.ScoreConfig.SilverWinRateThreshold)
            {
                overallMedal = Medal.Silver;
            }
            else
            {
                overallMedal = Medal.Bronze;
            }

            if (properties.ShowModeResultsScreen)
            {
                var modeResultsStage = modeResultsStageTemplate.Clone();
                modeResultsStage.Results = new VisionGameModeResultsGroup()
                {
                    GoldCount = totalGoldCount,
                    SilverCount = totalSilverCount,
                    BronzeCount = totalBronzeCount,
                    MissCount = totalMissCount,
                    OverallMedal = overallMedal
                };

                queuedResultsScreens.Enqueue(modeResultsStage);
            }

            // Old values are captured first so the session screen can show both the before and the
            // after.
            var oldLevel = savedState.Level;
            savedState.Level += (float)GetMedalLevelValue(overallMedal);

            var oldScore = savedState.Score;
            savedState.Score += GetMedalScoreValue(overallMedal);

            if (properties.ShowSessionResultsScreen)
            {
                var sessionResultsStage = sessionResultsStageTemplate.Clone();
                sessionResultsStage.Results = new VisionSessionResultsGroup()
                {
                    GameModeResults = new List<VisionSessionResultsGroup.PerGameModeResults>()
                    {
                        new VisionSessionResultsGroup.PerGameModeResults()
                        {
                            GameModeName = "Contour",
                            OverallMedal = overallMedal,
                            OldLevel = oldLevel,
                            NewLevel = savedState.Level,
                            OldScore = oldScore,
                            NewScore = savedState.Score
                        }
                    }
                };

                queuedResultsScreens.Enqueue(sessionResultsStage);
            }

            // Now that rewards have been calculated based on last session's success as per Battery requirements,
            // apply updates based on the actual progression scheme.
            var rollback = 0;
            switch (scheme.Type)
            {
                // This 'progression scheme' is a simple gauntlet where the player must complete a series of stages linearly,
                // with no rollback if they fail. The stage index will therefore increment every session.
                case ContourProgressionScheme.SchemeType.Standard:
                {
                    rollback = 1;
                    break;
                }


                // This scheme can either increment or decrement the stage based on the player's win rate
                case ContourProgressionScheme.SchemeType.Rollback:
                {
                    // If pass, go forward 1 stage. After three failed sessions, go back 2 stages.
                    if (overallWinRate >= scheme.WinRateCutoff - 1e-6)
                    {
                        rollback = 1;
                    }
                    else
                    {
                        savedState.RollbackCounter++;
                        // Failures build up across sessions, because a pass does not reset the
                        // counter. From the third failure on, the stage moves back two, unless the
                        // last rollback came from this same stage; a failure that does not roll
                        // back still advances one stage, like a pass.
                        if (savedState.RollbackCounter >= 3 && curProgStageIndex != savedState.LastRollbackStage)
                        {
                            savedState.LastRollbackStage = curProgStageIndex;
                            savedState.RollbackCounter = 0;
                            rollback = -2;
                        }
                        else
                        {
                            rollback = 1;
                        }
                    }
                    break;
                }


                // Any other scheme type leaves the stage index unchanged.
                default:
                {
                    break;
                }
            }

            // Clamping keeps the index valid: going back 2 from stage 1 gives -1, clamped to 0,
            // and advancing from the last stage stays on it.
            curProgStageIndex = Mathf.Clamp(curProgStageIndex + rollback, 0, scheme.Stages.Count - 1);

            logger.LogSessionFinishing(savedState, overallWinRate, rollback);

            // The only place progress is saved, so a session that never reaches this point stores
            // nothing.
            savedState.SaveToPlayerData(properties.ProgressSaveKey);
        }

        /// <summary>
        /// Maps the medal to its configured level gain; Miss and unknown values add nothing, and
        /// unknown values also log an error.
        /// </summary>
        private double GetMedalLevelValue(Medal medal)
        {
            switch (medal)
            {
                case Medal.Gold: { return properties.ScoreConfig.GoldLevelValue; }

                case Medal.Silver: { return properties.ScoreConfig.SilverLevelValue; }

                case Medal.Bronze: { return properties.ScoreConfig.BronzeLevelValue; }

                case Medal.Miss: { return 0.0d; }

                default:
                {
                    Debug.LogError($"Unsupported Medal value {medal}");
                    return 0.0d;
                }
            }
        }

        /// <summary>
        /// Same mapping as GetMedalLevelValue, but for the integer score gain.
        /// </summary>
        private int GetMedalScoreValue(Medal medal)
        {
            switch (medal)
            {
                case Medal.Gold: { return properties.ScoreConfig.GoldScoreValue; }

                case Medal.Silver: { return properties.ScoreConfig.SilverScoreValue; }

                case Medal.Bronze: { return properties.ScoreConfig.BronzeScoreValue; }

                case Medal.Miss: { return 0; }

                default:
                {
                    Debug.LogError($"Unsupported Medal value {medal}");
                    return 0;
                }
            }
        }

        public void CleanUp()
        {
            // Nothing to clean up
        }
    }
}
