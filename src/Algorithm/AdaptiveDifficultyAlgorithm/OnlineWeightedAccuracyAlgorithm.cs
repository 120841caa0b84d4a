/*
 * Adjusts task difficulty one integer level at a time from a stream of correct, wrong and neutral
 * trial results, keeping a separate exponentially decayed sum of correct answers for each
 * difficulty level. SubmitTrialResult passes each scored trial to UpdateAccuracy, which decays and
 * adds to the current level's sum and picks a step of -1, 0 or +1 by comparing sums with cutoffs
 * scaled by N = 1/(1 - Beta). SubmitTrialResult then moves the level, resets sums when stepping
 * down and logs reversals, and ShouldContinue weighs the termination rule against the time
 * constraint. Initialize must run before any trial or deserialization, because it builds the level
 * table, the reversal statistics and every scaled value from the configured properties.
 */
using System;
using System.Collections.Generic;
using LightJson;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using Algorithm.AlgorithmTimeConstraints;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    
    [PropertyChoiceTitle("Online Weighted Accuracy", "")]
    public class OnlineWeightedAccuracyAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm, IAlgorithmWithProgress
    {
        
        
        /// <summary>
        /// The numeric settings below are read only in Initialize, so changing them mid-run has no
        /// effect until Initialize is called again.
        /// </summary>
        [DisplayInputField("StartingDifficulty")]
        public int StartingDifficulty
        {
            get;
            set;
        }
        [DisplayInputField("MinimumDifficulty")]
        public int MinimumDifficulty
        {
            get;
            set;
        }
        [DisplayInputField("MaximumDifficulty")]
        public int MaximumDifficulty
        {
            get;
            set;
        }
        /// <summary>
        /// The two cutoffs are given as fractions correct; Initialize multiplies both by N so they
        /// can be compared with the undivided decayed sums, which settle near N times the long-run
        /// proportion correct.
        /// </summary>
        [DisplayInputField("MinAccuracyCutoff")]
        public double MinAccuracyCutoff
        {
            get;
            set;
        }
        [DisplayInputField("MaxAccuracyCutoff")]
        public double MaxAccuracyCutoff
        {
            get;
            set;
        }
        /// <summary>
        /// Passed with the cutoffs to GeneralMath.Lerp and scaled by N to give the sum for levels
        /// at or above the starting difficulty, the sum a level gets back when the run steps down
        /// out of it, and the bound for the step-down test.
        /// </summary>
        [DisplayInputField("StartingRatio")]
        public double StartingRatio
        {
            get;
            set;
        }
        /// <summary>
        /// Converted the same way; the result is written into the level the run steps down into.
        /// </summary>
        [DisplayInputField("FallbackRatio")]
        public double FallbackRatio
        {
            get;
            set;
        }
        /// <summary>
        /// Each update computes sum * Beta + result, so under all-correct answers the sum
        /// approaches 1/(1 - Beta) when Beta is between 0 and 1; for example, 0.8 gives N = 5.
        /// </summary>
        [DisplayInputField("Beta")]        
        public double Beta
        {
            get;
            set;
        }

        /// <summary>
        /// Asked after every counted trial with the total trial count and reversal count; a
        /// positive answer is held back until the time constraint allows ending.
        /// </summary>
        [AppendSelection(typeof(OnlineWeightedAlgorithm.ReversalCountTermination),
			 typeof(OnlineWeightedAlgorithm.TrialCountTermination),
                         typeof(OnlineWeightedAlgorithm.NoTermination)
        )]

        public OnlineWeightedAlgorithm.ITerminationRule TerminationRule
        {
            get;
            set;
        }

        /// <summary>
        /// CanEnd gates an end that the termination rule asks for, while MustEnd stops the run
        /// whatever the rule says; Initialize resets it.
        /// </summary>
        [AppendSelection(typeof(AlgorithmNoTimeConstraint),
                         typeof(AlgorithmMinTimeConstraint),
                         typeof(AlgorithmMaxTimeConstraint),
                         typeof(AlgorithmMinMaxTimeConstraint)
        )]
        public IAlgorithimTimeConstraints TimeConstraint
        {
            get;
            set;
        }


        /// <summary>
        /// Decayed sum per level on the N-scaled scale; Initialize fills every level from
        /// minimumDifficulty - 1 to maximumDifficulty so the lookups of difficulty and difficulty -
        /// 1 in UpdateAccuracy find a key.
        /// </summary>
        private Dictionary<int,double> nLevelToAccuracy;
        private double minAccuracyCutoff;
        private double maxAccuracyCutoff;
        private double beta;
        private double N;
        private double startingAccuracy;
        private double fallbackAccuracy;

        /// <summary>
        /// Ordered copies of the configured bounds used for every range check, while MinDifficulty
        /// and MaxDifficulty report the properties as entered.
        /// </summary>
        private int minimumDifficulty;
        private int maximumDifficulty;

        private int difficulty;
        private int totalTrials;
        private StatsAccumulator reversalStats;
        /// <summary>
        /// Sign of the previous nonzero step, 0 before the first; a new step of the opposite sign
        /// counts as a reversal.
        /// </summary>
        private int lastStep; 
        private bool isDone;
        /// <summary>
        /// Set when the termination rule was satisfied before the time constraint allowed ending;
        /// the first submission after CanEnd turns true then ends the run.
        /// </summary>
        private bool endAtMinimumTime;

        public double Progress
        {
            get
            {
                // Maps the current level's sum onto 0..1 between the scaled cutoffs, and a level
                // missing from the table reads as startingAccuracy; for example, cutoffs 3 and
                // 4.25 with a sum of 3.5 give 0.5 / 1.25 = 0.4.
                double current = (nLevelToAccuracy.GetValueOrDefault(difficulty, startingAccuracy) - minAccuracyCutoff);
                double max = (maxAccuracyCutoff - minAccuracyCutoff);
                return Math.Clamp(current / max, 0, 1);
            }
            
        }
        
        
        public override int Difficulty => difficulty;

        public override int MinDifficulty => MinimumDifficulty;

        public override int MaxDifficulty => MaximumDifficulty;

        public override bool IsDone => isDone;

        public override double Threshold
        {
            get
            {
                // Mean of the difficulties at which reversals were logged, or the current
                // difficulty until the first one.
                if (reversalStats.Count > 0)
                {
                    return reversalStats.Mean;
                }
                return difficulty;
            }
        }

        public override void Initialize()
        {
            // Ordering the bounds lets swapped Minimum and Maximum settings still give a valid
            // range for the clamp below.
            minimumDifficulty = Math.Min(MinimumDifficulty, MaximumDifficulty);
            maximumDifficulty = Math.Max(MinimumDifficulty, MaximumDifficulty);

            difficulty = Math.Clamp(StartingDifficulty, minimumDifficulty, maximumDifficulty);
            totalTrials = 0;
            reversalStats = new StatsAccumulator();
            lastStep = 0;
            isDone = false;
            endAtMinimumTime = false;

            TimeConstraint.Initialize();

            beta = Beta;
            // Scaling factor shared by the starting, fallback and cutoff values so that all of
            // them sit on the same scale as the raw sums.
            N = 1.0 / (1.0 - beta);
            nLevelToAccuracy = new Dictionary<int, double>();
            startingAccuracy = N * GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, StartingRatio);
            fallbackAccuracy = N * GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, FallbackRatio);
            
            minAccuracyCutoff = N * MinAccuracyCutoff;
            maxAccuracyCutoff = N * MaxAccuracyCutoff;
            
            for (int i = minimumDifficulty - 1; i <= maximumDifficulty; i++)
            {
                
                if (i < difficulty)
                {
                    // Levels below the start get the max cutoff, which is above startingAccuracy
                    // when StartingRatio is below 1, so the step-down test on difficulty - 1 does
                    // not fire until that level's sum has been lowered.
                    nLevelToAccuracy.TryAdd(i, maxAccuracyCutoff);
                }
                else if(i >= difficulty)
                {
                    nLevelToAccuracy.TryAdd(i, startingAccuracy);
                }
            }                       
            nLevelToAccuracy[difficulty] = startingAccuracy;
        }

        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {

            // Once the run is finished, later calls are ignored and are not counted.
            if (isDone)
            {
                return false;
            }

            // Neutral results count toward the termination rule's trial total but leave the sums
            // and the difficulty alone.
            totalTrials++;

            if (result != IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
            {
                int step = UpdateAccuracy(result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct ? 1.0 : 0.0);
                if (step != 0)
                {
                    bool isReversal = false;
                    int lastDifficulty = difficulty;
                    // A reversal is a change of direction relative to the last nonzero step; the
                    // first step never counts as one.
                    if (lastStep != 0 && (step > 0) != (lastStep > 0))
                    {
                        isReversal = true;
                    }
                    lastStep = step;
                    int nextDifficulty = difficulty + step;
                    // A step that would leave the range keeps the difficulty but is still logged
                    // as a reversal at the current level, and lastStep has already taken its sign.
                    if (nextDifficulty >= minimumDifficulty && nextDifficulty <= maximumDifficulty)
                    {
                        // Stepping down resets two sums: the lower level restarts at
                        // fallbackAccuracy and the level just left goes back to startingAccuracy,
                        // so moving up again must climb past the max cutoff from there. Stepping
                        // up changes no stored sum.
                        if (nextDifficulty < difficulty)
                        {
                            nLevelToAccuracy[nextDifficulty] = fallbackAccuracy;
                            nLevelToAccuracy[difficulty] = startingAccuracy;
                        }

                        difficulty = nextDifficulty;
                    }
                    else
                    {
                        isReversal = true;
                    }
                    if (isReversal)
                    {
                        // Logs the level the move started from, not the level moved to.
                        reversalStats.Append(lastDifficulty);
                    }

                }
            }
            return ShouldContinue();
        }

        private bool ShouldContinue()
        {
            // Returns true when another trial should be presented.
            bool minTimeMet = TimeConstraint.CanEnd;

            //if we had to wait until we met the minimum time constraint before ending just end now
            // or hardstop if we have reach the required time
            if (minTimeMet && endAtMinimumTime || TimeConstraint.MustEnd)
            {
                isDone = true;
                return false;
            }

            // otherwise check to see if we should end
            if (TerminationRule.IsDone(totalTrials, reversalStats.Count))
            {
                //if we haven't met the required time constraints yet then make a note of that and keep going
                if (!minTimeMet)
                {
                    endAtMinimumTime = true;
                    return true;
                }
                //otherwise finish
                isDone = true;
                return false;
            }
            else
            {
                //we shouldn't be done, so keep going
                return true;
            }
        }

        private int UpdateAccuracy(double accuracy)
        {
            // The current level always takes the new result; the level below is updated only on
            // the condition that follows.
            UpdateAccuracyDictionary(difficulty, accuracy);
            // The level below also decays and takes the result when both the result and this
            // level's sum are under the min cutoff; a 0 result always passes the first test when
            // the scaled cutoff is positive.
            if (accuracy < minAccuracyCutoff && nLevelToAccuracy[difficulty] < minAccuracyCutoff)
            {
                UpdateAccuracyDictionary(difficulty - 1, accuracy);
            }
            int res = 0;
            // Stepping down takes precedence over stepping up. With beta 0.8 and a max cutoff of
            // 4.25, a sum of 4.0 becomes 4.2 after a correct answer and 4.36 after another, which
            // gives +1 if the level below is still above startingAccuracy.
            if (nLevelToAccuracy[difficulty - 1] <= startingAccuracy)
            {
                res = -1;
            }
            else if (nLevelToAccuracy[difficulty] > maxAccuracyCutoff)
            {
                res = 1;
            }
            // At the bottom level the sum is floored at the min cutoff, so a run of wrong answers
            // there cannot push it further down.
            if (difficulty == minimumDifficulty)
            {
                nLevelToAccuracy[minimumDifficulty] = Math.Max(minAccuracyCutoff, nLevelToAccuracy[minimumDifficulty]);
            }
            return res;
        }

        /// <summary>
        /// Reads through the Dictionary indexer, so a level with no entry throws
        /// KeyNotFoundException.
        /// </summary>
        private void UpdateAccuracyDictionary(int nLevel, double accuracy)
        {
            nLevelToAccuracy[nLevel] = nLevelToAccuracy[nLevel] * beta + accuracy;
        }

        public JsonValue SerializeState()
        {
            // DeserializeState accepts only this version number.
            const double currentVersion = 1;
            // Settings and the scaled values from Initialize are not stored, so a restore takes
            // them from the properties at the last Initialize.
            return new JsonObject
            {
                ["type"] = nameof(OnlineWeightedAccuracyAlgorithm),
                ["version"] = currentVersion,

                ["nLevelToAccuracy"] = SerializeNLevelToAccuracy(),
		["difficulty"] = difficulty,
                ["totalTrials"] = totalTrials,

                ["reversalStats"] = reversalStats.Serialize(),
                ["lastStep"] = lastStep,
		["isDone"] = isDone,
                ["endAtMinimumTime"] = endAtMinimumTime,

                ["terminationRule"] = TerminationRule.SerializeState(),
                ["timeConstraint"] = TimeConstraint.SerializeState(),
            };
        }

        public void DeserializeState(JsonValue json, bool difficultyStateOnly = false)
        {
            // Relies on Initialize having run, since the level table and the reversal statistics
            // are updated in place. A wrong type or version throws, and absent or wrongly typed
            // fields keep their current values.
            JsonObject obj = json.AsJsonObject ?? throw new Exception("Expected JsonObject");
            if (obj["type"] != nameof(OnlineWeightedAccuracyAlgorithm))
            {
                throw new Exception($"This json is not for {nameof(OnlineWeightedAccuracyAlgorithm)}");
            }
            if (obj["version"] != 1)
            {
                throw new Exception($"{nameof(OnlineWeightedAccuracyAlgorithm)} unknown version: {json["version"]}");
            }
            difficulty = (obj.ContainsKey("difficulty") && json["difficulty"].IsInteger) ? json["difficulty"].AsInteger : difficulty;
            lastStep = (obj.ContainsKey("lastStep") && json["lastStep"].IsInteger) ? json["lastStep"].AsInteger : lastStep;
            
            if (obj.ContainsKey("nLevelToAccuracy"))
            {
                if(json["nLevelToAccuracy"].IsJsonObject)
                {
                    DeserializeNLevelToAccuracy(json["nLevelToAccuracy"].AsJsonObject);
                }
            }
            // With difficultyStateOnly set, only the difficulty, lastStep and level table are
            // restored, and counters, reversals, flags and rule and constraint state stay as they
            // are.
            if (!difficultyStateOnly)
            {
		totalTrials = (obj.ContainsKey("totalTrials") && json["totalTrials"].IsInteger) ? json["totalTrials"].AsInteger : totalTrials;
                if (obj.ContainsKey("reversalStats"))
                {
                    if (json["reversalStats"].IsJsonObject)
                    {
                        reversalStats.Deserialize(json["reversalStats"]);
                    }
                }

                isDone = (obj.ContainsKey("isDone") && json["isDone"].IsBoolean) ? json["isDone"].AsBoolean : isDone;
                endAtMinimumTime = (obj.ContainsKey("endAtMinimumTime") && json["endAtMinimumTime"].IsBoolean) ? json["endAtMinimumTime"].AsBoolean : endAtMinimumTime;
                if (obj.ContainsKey("terminationRule"))
                {
                    if (json["terminationRule"].IsJsonObject)
                    {
                        TerminationRule.DeserializeState(json["terminationRule"]);
                    }
                }
                if (obj.ContainsKey("timeConstraint"))
                {
                    if (json["timeConstraint"].IsJsonObject)
                    {
                        TimeConstraint.DeserializeState(json["timeConstraint"]);
                    }
                }
            }

        }

        private JsonObject SerializeNLevelToAccuracy()
        {
            // Keys and values are filled in the same loop, so the pair at each index stays
            // together; JSON object keys are strings, hence two arrays.
            List<JsonValue> keys = new List<JsonValue>();
            List<JsonValue> values = new List<JsonValue>();
            foreach(var (n, accuracy) in nLevelToAccuracy)
            {
                keys.Add(n);
                values.Add(accuracy);
            }
            return new JsonObject
            {
                ["keys"] = new JsonArray(keys),
                ["values"] = new JsonArray(values),
            };
        }

        private void DeserializeNLevelToAccuracy(JsonObject jsonObj){

            List<int> keys = new List<int>();
            List<double> values = new List<double>();
            if (jsonObj.ContainsKey("keys"))
            {
                if (jsonObj["keys"].IsJsonArray)
                {
                    foreach (JsonValue value in jsonObj["keys"].AsJsonArray)
                    {
                        if (value.IsInteger)
                        {
                            keys.Add(value.AsInteger);
                        }
                    }
                }
            }

            if (jsonObj.ContainsKey("values"))
            {
                if (jsonObj["values"].IsJsonArray)
                {
                    foreach (JsonValue value in jsonObj["values"].AsJsonArray)
                    {
                        if (value.IsNumber)
                        {
                            values.Add(value.AsNumber);
                        }
                    }
                }
            }

            // Entries of the wrong JSON type were dropped above; the table is replaced only when
            // both filtered lists have equal length, and otherwise it is kept unchanged.
            if(keys.Count == values.Count)
            {
                nLevelToAccuracy.Clear();
                for(int i = 0; i < keys.Count; i++)
                {
                    nLevelToAccuracy.Add(keys[i], values[i]);
                }
            }
        }

        /// <summary>
        /// Only StartingDifficulty changes; it takes effect at the next Initialize.
        /// </summary>
        public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
        {
            StartingDifficulty = algorithmInput.startingDifficulty;
        }
    }
}
