/*
 * Adjusts task difficulty one integer level at a time from trial results, using a single
 * exponentially decayed sum of correct answers that carries across levels instead of one sum per
 * level. UpdateAccuracy decays and adds each scored result and returns -1 below the scaled minimum
 * cutoff or +1 above the scaled maximum. SubmitTrialResult applies the move, resets the sum to a
 * fallback or progression value depending on direction and logs reversals, then ShouldContinue
 * balances the termination rule against the time constraint. Initialize must run first; it scales
 * the cutoffs and starting values by N = 1/(1 - Beta) and then calls the ApplyOverrides hook.
 */
using System;
using LightJson;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using Algorithm.AlgorithmTimeConstraints;

namespace Algorithm.AdaptiveDifficultyAlgorithm
{
    
    [PropertyChoiceTitle("Recency Weighted Accuracy", "")]
    public class RecencyWeightedAccuracyAlgorithm : AdaptiveDifficultyAlgorithmBase, ISerializableAdaptiveDifficultyAlgorithm, IAlgorithmWithProgress
    {

        /// <summary>
        /// Like the settings below it, this is read only in Initialize, so a change waits for the
        /// next Initialize.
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
        /// Passed with the cutoffs to GeneralMath.Lerp and scaled by N to give the sum the run
        /// starts with.
        /// </summary>
        [DisplayInputField("InitialRatio")]
        public double InitialRatio
        {
            get;
            set;
        }
        /// <summary>
        /// Converted the same way; the sum is reset to this value after every step up.
        /// </summary>
        [DisplayInputField("ProgressionRatio")]
        public double ProgressionRatio
        {
            get;
            set;
        }
        /// <summary>
        /// Converted the same way; the sum is reset to this value after every step down.
        /// </summary>
        [DisplayInputField("FallbackRatio")]
        public double FallbackRatio
        {
            get;
            set;
        }
        /// <summary>
        /// Each update computes sum * Beta + result; with Beta 0.8 an unbroken run of correct
        /// answers drives the sum toward 5, which is N.
        /// </summary>
        [DisplayInputField("Beta")]        
        public double Beta
        {
            get;
            set;
        }

        /// <summary>
        /// Consulted after every counted trial with the trial count and reversal count.
        /// </summary>
        [AppendSelection(typeof(RecencyWeightedAlgorithm.ReversalCountTermination),
			 typeof(RecencyWeightedAlgorithm.TrialCountTermination),
                         typeof(RecencyWeightedAlgorithm.NoTermination)
        )]

        public RecencyWeightedAlgorithm.ITerminationRule TerminationRule
        {
            get;
            set;
        }

        /// <summary>
        /// MustEnd ends the run at once, while CanEnd must hold before the termination rule may end
        /// it.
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
        /// Raw decayed sum on the N-scaled scale; protected so a derived class can set it in
        /// ApplyOverrides.
        /// </summary>
        protected double currentAccuracy;
        private double minAccuracyCutoff;
        private double maxAccuracyCutoff;
        private double beta;
        private double N;
        private double progressionAccuracy;
        private double fallbackAccuracy;

        private int minimumDifficulty;
        private int maximumDifficulty;

        protected int difficulty;
        private int totalTrials;
        private StatsAccumulator reversalStats;
        private int lastStep;
        private bool isDone;
        private bool endAtMinimumTime;

        /// <summary>
        /// Exposes the raw scaled sum, not the sum divided by N.
        /// </summary>
        public double CurrentAccuracy
        {
            get
            {
                return currentAccuracy;
            }
        }
        public double Progress
        {
            get
            {
                // With cutoffs 3 and 4.25, a sum of 3.5 reports 0.4, and values outside the
                // cutoffs clamp to 0 or 1.
                double current = (currentAccuracy - minAccuracyCutoff);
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
                // Mean of the difficulties where reversals were logged, or the current difficulty
                // before any reversal.
                if(reversalStats.Count > 0)
                {
                    return reversalStats.Mean;
                }
                return difficulty;
            }
        }

        public override void Initialize()
        {
            // Ordering the bounds keeps the clamp valid if Minimum and Maximum were entered the
            // wrong way round.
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
            // All cutoff and reset values share this factor so they sit on the same scale as the
            // raw sum.
            N = 1.0 / (1.0 - beta);
            currentAccuracy = N * GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, InitialRatio);
            progressionAccuracy = N * GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, ProgressionRatio);
            fallbackAccuracy = N * GeneralMath.Lerp(MinAccuracyCutoff, MaxAccuracyCutoff, FallbackRatio);
            
            minAccuracyCutoff = N * MinAccuracyCutoff;
            maxAccuracyCutoff = N * MaxAccuracyCutoff;

            // Called last so an override sees every computed value and is not overwritten.
            ApplyOverrides();
        }

        /// <summary>
        /// Empty here; a derived class can replace currentAccuracy or difficulty.
        /// </summary>
        protected virtual void ApplyOverrides()
        {
            
        }

        public override bool SubmitTrialResult(IAdaptiveDifficultyAlgorithm.TrialResult result)
        {

            if (isDone)
            {
                return false;
            }

            // Neutral results count toward the trial total but do not change the sum or the
            // difficulty.
            totalTrials++;

            if (result != IAdaptiveDifficultyAlgorithm.TrialResult.Neutral)
            {
                
                int step = UpdateAccuracy(result == IAdaptiveDifficultyAlgorithm.TrialResult.Correct ? 1.0 : 0.0);
                if (step != 0)
                {
                    bool isReversal = false;
                    int lastDifficulty = difficulty;
                    // A reversal is a change of direction relative to the previous nonzero step.
                    if(lastStep != 0 && (step > 0) != (lastStep > 0))
                    {
                        isReversal = true;
                    }
                    lastStep = step;
                    int nextDifficulty = difficulty + step; 
                    // When the step would leave the range, the difficulty and the sum stay as they
                    // are, but the attempt is logged as a reversal.
                    if (nextDifficulty >= minimumDifficulty && nextDifficulty <= maximumDifficulty)
                    {
                        
                        // Every move restarts the sum, so each new level is judged only on results
                        // gathered since arriving there.
                        if (nextDifficulty < difficulty)
                        {
                            currentAccuracy = fallbackAccuracy;
                        }
                        else
                        {
                            currentAccuracy = progressionAccuracy;
                        }
                        difficulty = nextDifficulty; 
                    }
                    else
                    {
                        isReversal = true;
                    }
                    if (isReversal)
                    {
                        // Logs the level the move started from.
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
            // For example, with beta 0.8, a sum of 4.0 becomes 4.2 after a correct answer and 3.2
            // after a wrong one.
            currentAccuracy = currentAccuracy * beta + accuracy;
            int res = 0;
            // The sum is compared with the scaled cutoffs; a value lying between them gives no
            // step.
            if (currentAccuracy < minAccuracyCutoff)
            {                              
                res = -1;
            }
            else if (currentAccuracy > maxAccuracyCutoff)
            {                
                res = 1;
            }
            // Floors the sum at the bottom level after the step is chosen. With a min cutoff of 3
            // and beta 0.8, a wrong answer takes 3 to 2.4, the -1 step is out of range and is
            // logged as a reversal, and the sum returns to 3, so every wrong answer there adds a
            // reversal.
            if(difficulty == minimumDifficulty)
            {
                currentAccuracy = Math.Max(minAccuracyCutoff, currentAccuracy);
            }
            return res;
        }

        public JsonValue SerializeState()
        {
            // DeserializeState accepts only this version number.
            const double currentVersion = 1;
            return new JsonObject
            {
                ["type"] = nameof(RecencyWeightedAccuracyAlgorithm),
                ["version"] = currentVersion,

                ["currentAccuracy"] = currentAccuracy,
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
            // Relies on Initialize having created the reversal statistics. A wrong type or version
            // throws, and absent or wrongly typed fields keep their current values.
            JsonObject obj = json.AsJsonObject ?? throw new Exception("Expected JsonObject");
            if (obj["type"] != nameof(RecencyWeightedAccuracyAlgorithm))
            {
                throw new Exception($"This json is not for {nameof(RecencyWeightedAccuracyAlgorithm)}");
            }
            if (obj["version"] != 1)
            {
                throw new Exception($"{nameof(RecencyWeightedAccuracyAlgorithm)} unknown version: {json["version"]}");
            }

            currentAccuracy = (obj.ContainsKey("currentAccuracy") && json["currentAccuracy"].IsNumber) ? json["currentAccuracy"].AsNumber : currentAccuracy;
            difficulty = (obj.ContainsKey("difficulty") && json["difficulty"].IsInteger) ? json["difficulty"].AsInteger : difficulty;
            lastStep = (obj.ContainsKey("lastStep") && json["lastStep"].IsInteger) ? json["lastStep"].AsInteger : lastStep;

            // With difficultyStateOnly set, only the sum, the difficulty and lastStep are
            // restored.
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

        /// <summary>
        /// Only StartingDifficulty changes; it takes effect at the next Initialize.
        /// </summary>
        public override void ApplyAlgorithmInput(IAdaptiveDifficultyAlgorithm.AdaptiveDifficultyAlgorithmInput algorithmInput)
        {
            StartingDifficulty = algorithmInput.startingDifficulty;
        }
    }
}
