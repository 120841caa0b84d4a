/*
 * Builds randomized trial lists of EFMatCongruency.EFMatCongruencyDatasetItem for flanker and
 * rule-switch tasks through five SequenceGeneratorAlgorithmBase subclasses. Each class exposes
 * input properties, copies them into fields in Initialize, and reads only those copies in
 * GenerateSequence, so Initialize has to run first. The flanker and congruency-and-switch
 * generators fill DepletableBag instances and redraw whole sequences until run-length or balance
 * checks pass, with no cap on attempts. The fixed-trial, shape-or-colour and standard rule-switch
 * generators hand their inputs to RuleSwitchSequenceGenerator, and the standard one concatenates
 * three blocks.
 */
using System.Collections.Generic;
using UnityEngine;
using SequenceGeneratorAlgorithm;
using System;
using System.Linq;
using System.Diagnostics;
using System.Runtime.CompilerServices;
using RALNOFEN.Parameters;
using RALNOFEN.DataStructures.Generic;
using Debug = UnityEngine.Debug;

namespace SequenceGeneratorAlgorithm
{
    /// <summary>
    /// SequenceGenerator that creates trials that are of standard incongruent and congruent types
    /// </summary>
    [PropertyChoiceTitle("Standard Trial Sequence")]
    public class EFMatFlankerStandardSequenceGenerator : SequenceGeneratorAlgorithmBase
    {
        /// <summary>
        /// Copies of the input members taken by Initialize; ConstructSet is fed from these, so
        /// changing the public members has no effect until Initialize runs again.
        /// </summary>
        private int assessmentRoundsPerStim;
        private bool useCongruentSets;
        private bool useIncongruentSets;

        /// <summary>
        /// Number of trials per direction for each enabled trial type: a value of n adds n Left and
        /// n Right items per type, so 3 with both types enabled gives 12 trials. With 0, or with
        /// both flags false, the bag is empty, the draw loop runs no iterations and an empty list
        /// comes back.
        /// </summary>
        [DisplayInputField("AssessmentRoundsPerStim")]
        public int AssessmentRoundsPerStim
        {
            get;
            set;
        } = 0;
        /// <summary>
        /// Toggles which trial types go into the bag; they default to true and are read only
        /// through the copies Initialize makes.
        /// </summary>
        public bool UseCongruentSets = true;
        public bool UseIncongruentSets = true;

        public override void Initialize()
        {
            this.assessmentRoundsPerStim = this.AssessmentRoundsPerStim;

            this.useCongruentSets = this.UseCongruentSets;
            this.useIncongruentSets = this.UseIncongruentSets;
        }

        /// <summary>
        /// Each call goes through ConstructSet, which allocates a new bag and list, so no state
        /// carries over between calls.
        /// </summary>
        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            var stimSequence = this.ConstructSet(
                this.useCongruentSets,
                this.useIncongruentSets,
                this.assessmentRoundsPerStim);

            return stimSequence;
        }

        /// <summary>
        /// Builds the trial set and reshuffles it until no trial type or direction repeats 4 times in a row
        /// </summary>
        protected List<EFMatCongruency.EFMatCongruencyDatasetItem> ConstructSet(
            bool usingCongruent,
            bool usingIncongruent,
            int trialsForEachStimType)
        {
            // Holds the current attempt; it is cleared on every rejected pass, so the returned
            // list is always one complete pass that passed both checks.
            List<EFMatCongruency.EFMatCongruencyDatasetItem> generatedStim = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
            // True means the last pass was accepted; the do-while below keeps running while it is
            // false.
            bool retryBag = false;

            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();

            //add each type of trial to the bag if usingCongruent/usingIncongruent is set to true
            if (usingCongruent)
            {
                // Each iteration adds one Left and one Right item, so within a type the two
                // directions always have equal counts.
                for (int i = 0; i < trialsForEachStimType; i++)
                {
                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                    });

                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                    });
                }
            }

            if (usingIncongruent)
            {
                for (int i = 0; i < trialsForEachStimType; i++)
                {
                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Left
                    });

                    bag.Add(new EFMatCongruency.EFMatCongruencyDatasetItem
                    {
                        trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                        direction = EFMatCongruency.EFMatCongruencyDatasetItem.Direction.Right
                    });
                }
            }

            // Each pass calls Reset and then draws bagCount items with PopNext; the loop has no
            // attempt limit and only stops after a pass with no run of four.
            do
            {
                retryBag = true;
                bag.Reset();
                int bagCount = bag.Count;
                for (int i = 0; i < bagCount; i++)
                {
                    // The item is appended before checking, so generatedStim[i] is the newest
                    // draw; from i = 3 on it is compared with the three before it, e.g. Left at
                    // positions 0 to 3 is rejected at i = 3, while Left, Left, Left, Right passes.
                    generatedStim.Add(bag.PopNext());

                    //if there is a chain of 4 => recalculate
                    if (i >= 3)
                    {
                        //if using both incongruent and congruent trials
                        if (usingCongruent & usingIncongruent)
                        {
                            //incongruent/congruent check
                            if (generatedStim[i].trialType == generatedStim[i - 1].trialType &&
                                generatedStim[i].trialType == generatedStim[i - 2].trialType &&
                                generatedStim[i].trialType == generatedStim[i - 3].trialType
                            )

                            {
                                // A run of four identical trial types discards the partial list
                                // and breaks out so the do-while starts a new pass. This check is
                                // only made when both types are enabled, because with a single
                                // type every window of four would match and no pass could ever be
                                // accepted.
                                retryBag = false;
                                generatedStim.Clear();
                                break;
                            }
                        }

                        //direction chain check
                        if (generatedStim[i].direction == generatedStim[i - 1].direction &&
                            generatedStim[i].direction == generatedStim[i - 2].direction &&
                            generatedStim[i].direction == generatedStim[i - 3].direction
                        )
                        {
                            // Direction runs are checked whichever types are enabled, since every
                            // enabled type contributes both Left and Right items and a run-free
                            // order can exist.
                            retryBag = false;
                            generatedStim.Clear();
                            break;
                        }

                    }
                }

            } while (retryBag == false);

            return generatedStim;
        }

    }

    /// <summary>
    /// Generates rule-switch trials in two phases: first a letter plan where A, B, C and D stand
    /// for congruent non-switch, congruent rule-switch, incongruent non-switch and incongruent
    /// rule-switch, filled to exactly the four configured counts; then one stimulus per position,
    /// chosen from eight single-kind bags by the preceding letter and the preceding item's problem
    /// type.
    /// </summary>
    [PropertyChoiceTitle("Congruency and Switch", "")]
    [PropertyChoiceInfo("Congruent and Incongruent Non/RuleSwitch must equal each other, and the trials you enter must be divisible by 4 in order to generate trials with an equal number of stimuli.")]
    public class EFMatRuleSwitchCongruentIncongruentSequenceGenerator : SequenceGeneratorAlgorithmBase
    {
        /// <summary>
        /// Copies of the four count properties made by Initialize; their sum is the sequence length
        /// and the cap for each letter in the plan.
        /// </summary>
        private int congruentNonSwitch;
        private int congruentRuleSwitch;
        private int incongruentNonSwitch;
        private int incongruentRuleSwitch;

        [DisplayInputField("CongruentNonSwitch")]
        public int CongruentNonSwitch
        {
            get;
            set;
        } =0;

        [DisplayInputField("CongruentRuleSwitch")]
        public int CongruentRuleSwitch
        {
            get;
            set;
        } = 0;

        [DisplayInputField("IncongruentNonSwitch")]
        public int IncongruentNonSwitch
        {
            get;
            set;
        } = 0;

        [DisplayInputField("IncongruentRuleSwitch")]
        public int IncongruentRuleSwitch
        {
            get;
            set;
        } = 0;

        List<int> trials = new List<int>();

        public override void Initialize()
        {
            this.congruentNonSwitch = this.CongruentNonSwitch;
            this.congruentRuleSwitch = this.CongruentRuleSwitch;
            this.incongruentNonSwitch = this.IncongruentNonSwitch;
            this.incongruentRuleSwitch = this.IncongruentRuleSwitch;

            Debug.Log("initialized");
        }
        /// <summary>
        /// Every call rebuilds bags, letter plan and stimuli from scratch, so nothing from a
        /// previous call is reused.
        /// </summary>
        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            List<EFMatCongruency.EFMatCongruencyDatasetItem> generatedStim = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();
            bool retryBag = false;

            //max number of trials to construct
            int requiredListSize = this.congruentNonSwitch + this.congruentRuleSwitch + this.incongruentNonSwitch + this.incongruentRuleSwitch;

            // Each of the eight bags holds requiredListSize copies of one fixed combination, and a
            // pass draws requiredListSize items in total, so no bag is asked for more than it
            // holds. Bags 1 to 4 are congruent (1 and 2 red square, 3 and 4 blue circle), bags 5
            // to 8 incongruent (5 and 6 blue square, 7 and 8 red circle); odd-numbered bags carry
            // the Color problem type, even-numbered ones Shape.
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag1 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag2 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag3 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag4 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag5 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag6 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag7 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();
            DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem> bag8 = new DepletableBag<EFMatCongruency.EFMatCongruencyDatasetItem>();

            for (int i = 0; i < requiredListSize; i++)
            {
                bag1.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Red,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Square,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color
                });

                bag2.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Red,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Square,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Shape
                });

                bag3.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Blue,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Circle,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color
                });

                bag5.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Blue,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Square,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color
                });

                bag6.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Blue,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Square,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Shape
                });

                bag4.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Congruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Blue,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Circle,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Shape
                });

                bag7.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Red,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Circle,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color
                });

                bag8.Add(new EFMatCongruency.EFMatCongruencyDatasetItem()
                {
                    trialType = EFMatCongruency.EFMatCongruencyDatasetItem.TrialType.Incongruent,
                    stimColor = EFMatCongruency.EFMatCongruencyDatasetItem.StimColor.Red,
                    stimShape = EFMatCongruency.EFMatCongruencyDatasetItem.StimShape.Circle,
                    problemType = EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Shape
                });
            }

            // Letter plan read by the stimulus phase. The four counters cap each letter at its
            // configured count, so once the plan reaches requiredListSize every letter has been
            // placed exactly as often as configured.
            List<string> trials = new List<string>();
            int congruentNSCount = 0;
            int congruentRSCount = 0;
            int incongruentNSCount = 0;
            int incongruentRSCount = 0;
            // rsBuffer has two roles: in the spaced branch it sets the spacing period for rule
            // switches, in the other branch it counts consecutive non-switch letters since the
            // last switch.
            int rsBuffer = 0;

            //trial list generation - check if rsBuffer allows more than 4 rule switch values to be distributed
            if (((this.congruentNonSwitch + this.incongruentNonSwitch) / (this.congruentRuleSwitch + this.incongruentRuleSwitch)) > 4)
            {
                // All integer division: with counts 8, 1, 8 and 1 for congruent non-switch,
                // congruent rule-switch, incongruent non-switch and incongruent rule-switch, 16 /
                // 2 = 8 exceeds 4 and rsBuffer becomes 18 / 2 = 9. Because (NS + RS) / RS equals
                // NS / RS + 1 in integer arithmetic, this branch always yields at least 6, so the
                // spaced mode runs exactly when the ratio test passed. The rule-switch counts must
                // not sum to zero, or the test throws DivideByZeroException.
                rsBuffer = ((this.congruentNonSwitch + this.incongruentNonSwitch + this.congruentRuleSwitch + this.incongruentRuleSwitch) / (this.congruentRuleSwitch + this.incongruentRuleSwitch));
            }
            else
            {
                // Ratios of 4 or less select the constrained random mode, e.g. counts 3, 1, 3, 1
                // give 6 / 2 = 3.
                rsBuffer = 4;
            }
            if (rsBuffer > 4)
            {
                while (trials.Count < requiredListSize)
                {
                    // Spaced mode: every position that is a nonzero multiple of rsBuffer - 1 is
                    // reserved for a rule switch, so with rsBuffer 9 switches land at positions 8
                    // and 16 and all others get A or C. A draw whose letter has reached its count
                    // adds nothing, and the loop retries the same position with a new random
                    // number.
                    int randomNumber = UnityEngine.Random.Range(0, 2);
                    if (trials.Count % (rsBuffer - 1) == 0 && trials.Count != 0)
                    {
                        if (randomNumber == 0 && congruentRSCount < this.congruentRuleSwitch)
                        {
                            congruentRSCount++;
                            trials.Add("B");
                        }
                        else if (randomNumber == 1 && incongruentRSCount < this.incongruentRuleSwitch)
                        {
                            incongruentRSCount++;
                            trials.Add("D");
                        }
                    }

                    else if (randomNumber == 0 && congruentNSCount < this.congruentNonSwitch)
                    {
                        congruentNSCount++;
                        trials.Add("A");
                    }
                    else if (randomNumber == 1 && incongruentNSCount < this.incongruentNonSwitch)
                    {
                        incongruentNSCount++;
                        trials.Add("C");
                    }

                }
            }
            else
            {
                //trial list generation - allow at most 3 consecutive non-switch trials
                while (trials.Count < requiredListSize && retryBag != true)
                {
                    // Constrained mode: each iteration picks one of the four letters with equal
                    // chance, and a letter already at its count adds nothing. rsBuffer enters this
                    // loop at 4, so the first iteration keeps only a rule-switch letter and
                    // otherwise triggers the reset below, after which counting starts from 0.
                    int randomNumber = UnityEngine.Random.Range(0, 4);
                    if (randomNumber == 0 && congruentNSCount < this.congruentNonSwitch)
                    {
                        rsBuffer++;
                        congruentNSCount++;
                        trials.Add("A");
                    }
                    else if (randomNumber == 1 && congruentRSCount < this.congruentRuleSwitch)
                    {
                        rsBuffer = 0;
                        congruentRSCount++;
                        trials.Add("B");
                    }
                    else if (randomNumber == 2 && incongruentNSCount < this.incongruentNonSwitch)
                    {
                        rsBuffer++;
                        incongruentNSCount++;
                        trials.Add("C");
                    }
                    else if (randomNumber == 3 && incongruentRSCount < this.incongruentRuleSwitch)
                    {
                        rsBuffer = 0;
                        incongruentRSCount++;
                        trials.Add("D");
                    }

                    // Four non-switch letters in a row, e.g. A, C, A, C after a B, push rsBuffer
                    // to 4; the whole plan and all counters are thrown away and the attempt
                    // restarts from an empty list rather than backtracking.
                    if (rsBuffer >= 4)
                    {
                        trials.Clear();
                        congruentNSCount = 0;
                        congruentRSCount = 0;
                        incongruentNSCount = 0;
                        incongruentRSCount = 0;
                        rsBuffer = 0;
                        retryBag = false;
                    }
                    else if (trials.Count == requiredListSize && rsBuffer < 4)
                    {
                        // Reaching full length with fewer than four trailing non-switch letters
                        // ends the loop; retryBag serves here as the done flag and is cleared
                        // again before the stimulus phase.
                        retryBag = true;
                    }
                }
            }
            //ruleswitch stimuli generation
            retryBag = false;

            // Stimulus phase: a rejected pass clears generatedStim and redraws every stimulus but
            // keeps the letter plan built above, so only stimulus choices change between attempts.
            // There is no attempt limit.
            do
            {
                retryBag = true;
                bag1.Reset();
                bag2.Reset();
                bag3.Reset();
                bag4.Reset();
                bag5.Reset();
                bag6.Reset();
                bag7.Reset();
                bag8.Reset();

                Debug.Log(String.Format("List size: {0}", trials.Count));

                // The counters tally which bag pair each stimulus came from: shapeSequenceLength
                // counts bags 1 and 2, colorSequenceLength bags 3 and 4, congruentSequenceLength
                // bags 5 and 6, incongruentSequenceLength bags 7 and 8.
                int shapeSequenceLength = 0;
                int colorSequenceLength = 0;
                int congruentSequenceLength = 0;
                int incongruentSequenceLength = 0;
                for (int i = 0; i < requiredListSize; i++)
                {
                    //constructing first trial due to lack of previous trial
                    if (i == 0)
                    {
                        // The first stimulus has no predecessor to key on, so it comes from any of
                        // the eight bags with equal chance, independent of the letter plan.
                        int RSRandomNumber = UnityEngine.Random.Range(0, 8);
                        if (RSRandomNumber == 0)
                        {
                            generatedStim.Add(bag1.PopNext());
                            shapeSequenceLength++;
                        }
                        if (RSRandomNumber == 1)
                        {
                            generatedStim.Add(bag2.PopNext());
                            shapeSequenceLength++;
                        }
                        if (RSRandomNumber == 2)
                        {
                            generatedStim.Add(bag3.PopNext());
                            colorSequenceLength++;
                        }
                        if (RSRandomNumber == 3)
                        {
                            generatedStim.Add(bag4.PopNext());
                            colorSequenceLength++;
                        }
                        if (RSRandomNumber == 4)
                        {
                            generatedStim.Add(bag5.PopNext());
                            congruentSequenceLength++;
                        }
                        if (RSRandomNumber == 5)
                        {
                            generatedStim.Add(bag6.PopNext());
                            congruentSequenceLength++;
                        }
                        if (RSRandomNumber == 6)
                        {
                            generatedStim.Add(bag7.PopNext());
                            incongruentSequenceLength++;
                        }
                        if (RSRandomNumber == 7)
                        {
                            generatedStim.Add(bag8.PopNext());
                            incongruentSequenceLength++;
                        }
                    }
                    else if (trials[i - 1] == "A")
                    {
                        // Stimulus i is governed by the letter one position earlier. Letter A
                        // keeps the previous item's problem type and draws a congruent item: after
                        // a Color item bag 1 or 3, after any other problem type bag 2 or 4, each
                        // with equal chance.
                        if (generatedStim[i - 1].problemType == EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color)
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag1.PopNext());
                                shapeSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag3.PopNext());
                                colorSequenceLength++;
                            }
                        }
                        else
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag2.PopNext());
                                shapeSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag4.PopNext());
                                colorSequenceLength++;
                            }
                        }
                    }
                    else if (trials[i - 1] == "B")
                    {
                        // Letter B flips the problem type within the congruent bags: a Color
                        // predecessor leads to bag 2 or 4 (Shape), any other to bag 1 or 3
                        // (Color).
                        if (generatedStim[i - 1].problemType == EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color)
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag2.PopNext());
                                shapeSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag4.PopNext());
                                colorSequenceLength++;
                            }
                        }
                        else
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag1.PopNext());
                                shapeSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag3.PopNext());
                                colorSequenceLength++;
                            }
                        }
                    }
                    else if (trials[i - 1] == "C")
                    {
                        // Letter C keeps the problem type like A but draws from the incongruent
                        // bags: 5 or 7 after a Color item, 6 or 8 otherwise.
                        if (generatedStim[i - 1].problemType == EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color)
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag5.PopNext());
                                congruentSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag7.PopNext());
                                incongruentSequenceLength++;
                            }
                        }
                        else
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag6.PopNext());
                                congruentSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag8.PopNext());
                                incongruentSequenceLength++;
                            }
                        }
                    }
                    else if (trials[i - 1] == "D")
                    {
                        // Letter D flips the problem type within the incongruent bags: 6 or 8
                        // after a Color item, 5 or 7 otherwise.
                        if (generatedStim[i - 1].problemType == EFMatCongruency.EFMatCongruencyDatasetItem.ProblemType.Color)
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag6.PopNext());
                                congruentSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag8.PopNext());
                                incongruentSequenceLength++;
                            }
                        }
                        else
                        {
                            int RSRandomNumber = UnityEngine.Random.Range(0, 2);
                            if (RSRandomNumber == 0)
                            {
                                generatedStim.Add(bag5.PopNext());
                                congruentSequenceLength++;
                            }
                            else
                            {
                                generatedStim.Add(bag7.PopNext());
                                incongruentSequenceLength++;
                            }
                        }
                    }
                    if (i == requiredListSize - 1)
                    {
                        // Balance is checked only at the final position: bags 1 and 2 must have
                        // supplied as many items as bags 3 and 4, and bags 5 and 6 as many as bags
                        // 7 and 8. That can only hold when the totals drawn from bags 1 to 4 and
                        // from bags 5 to 8 are each even; e.g. 6 congruent draws can pass with a 3
                        // to 3 split, while 5 never can.
                        if (congruentSequenceLength != incongruentSequenceLength || shapeSequenceLength != colorSequenceLength)
                        {
                            generatedStim.Clear();
                            retryBag = false;
                        }
                    }
                }
            } while (retryBag == false);

            return generatedStim;
        }
    }

    /// <summary>
    /// Turns a comma-separated list of integers into a stimulus list by passing it to
    /// RuleSwitchSequenceGenerator.GenerateFixedStimList, which defines what each integer means.
    /// </summary>
    [PropertyChoiceTitle("Fixed Trials")]
    public class EFMatRuleSwitchFixedTrialsGenerator : SequenceGeneratorAlgorithmBase
    {
        /// <summary>
        /// Parsed form of Trials, filled by Initialize; before that it is an empty list.
        /// </summary>
        List<int> trials = new List<int>();

        [DisplayInputField("Trials")]
        public string Trials
        {
            get;
            set;
        } = "";

        public override void Initialize()
        {
            try
            {
                // Entries are trimmed before parsing, so "1, 2 ,3" becomes 1, 2 and 3. Any entry
                // int.Parse rejects, such as an empty one left by a trailing comma, becomes an
                // ArgumentException quoting the whole input; a null Trials ends the same way,
                // since the catch has no exception filter.
                this.trials = this.Trials.Split(',').Select(s => int.Parse(s.Trim())).ToList();
            }
            catch
            {
                throw new ArgumentException("[FixedTrialsGenerator] Invalid trials string: " + this.Trials);
            }

            if (this.trials.Count == 0) throw new ArgumentException("[FixedTrialsGenerator] Cannot run with empty trials.");
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            // A new RuleSwitchSequenceGenerator is built on every call, and no SetRestrictions
            // call is made on it here.
            RuleSwitchSequenceGenerator gen = new RuleSwitchSequenceGenerator();
            return gen.GenerateFixedStimList(trials);
        }
    }

    /// <summary>
    /// Produces a single one-dimension block from RuleSwitchSequenceGenerator, reusing the base
    /// class's colour and shape counts; IsShape selects which count is passed and the other is
    /// passed as 0.
    /// </summary>
    public class EFMatRuleSwitchOnlyShapeOrColorGenerator : EFMatRuleSwitchStandardSequenceGenerator
    {

        private bool isShape;
        public bool IsShape
        {
            get;
            set;
        }

        /// <summary>
        /// Replaces the base Initialize without calling it, so mixedAssessmentSets and
        /// firstAssessment keep their defaults and SetRestrictions is not applied to the inherited
        /// generator field.
        /// </summary>
        public override void Initialize()
        {
            colorAssessmentSets = this.ColorAssessmentSets;
            shapeAssessmentSets = this.ShapeAssessmentSets;

            maxRepeatProblemType = this.MaxRepeatProblemType;
            maxRepeatColorType = this.MaxRepeatColorType;
            maxRepeatShapeType = this.MaxRepeatShapeType;

            isShape = this.IsShape;
        }

        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            List<EFMatCongruency.EFMatCongruencyDatasetItem> stimList = new List<EFMatCongruency.EFMatCongruencyDatasetItem>();

            if (isShape)
            {
                // Shape block: colour count 0 and shape count shapeAssessmentSets, the same
                // argument pattern the base class uses for its shape-only block; the else branch
                // mirrors it for colour.
                stimList = new RuleSwitchSequenceGenerator(0, shapeAssessmentSets, true).GenerateStimList();
            }
            else //isColor
            {
                stimList = new RuleSwitchSequenceGenerator(colorAssessmentSets, 0, true).GenerateStimList();
            }

            return stimList;
        }

    }

    /// <summary>
    /// SequenceGenerator that creates a shape-only block, a color-only block and a mixed block, in the order set by FirstAssessment
    /// </summary>
    [PropertyChoiceTitle("Standard Trial Sequence")]
    public class EFMatRuleSwitchStandardSequenceGenerator : SequenceGeneratorAlgorithmBase
    {
        /// <summary>
        /// Working copies of the inputs, protected so EFMatRuleSwitchOnlyShapeOrColorGenerator can
        /// fill and read them from its own Initialize.
        /// </summary>
        protected int mixedAssessmentSets;
        protected int colorAssessmentSets;
        protected int shapeAssessmentSets;

        // Restrictions
        protected int maxRepeatProblemType;
        protected int maxRepeatColorType;
        protected int maxRepeatShapeType;

        /// <summary>
        /// Block order selector: the Shape value puts the shape block first, every other value puts
        /// the colour block first, and the mixed block always comes last.
        /// </summary>
        protected EFMatCongruency.EFMatCongruencyDatasetItem.FirstAssessment firstAssessment;

        [DisplayInputField("FirstAssessment")]
        public EFMatCongruency.EFMatCongruencyDatasetItem.FirstAssessment FirstAssessment
        {
            get;
            set;
        } = 0;

        [DisplayInputField("MixedAssessmentSets")]
        public int MixedAssessmentSets
        {
            get;
            set;
        } = 0;

        [DisplayInputField("ColorAssessmentSets")]
        public int ColorAssessmentSets
        {
            get;
            set;
        } = 0;

        [DisplayInputField("ShapeAssessmentSets")]
        public int ShapeAssessmentSets
        {
            get;
            set;
        } = 0;



        /// <summary>
        /// The repeat-limit inputs have no initializer and so start at 0; they reach
        /// RuleSwitchSequenceGenerator only through SetRestrictions.
        /// </summary>
        [DisplayInputField("MaxRepeatProblemType")]
        public int MaxRepeatProblemType
        {
            get;
            set;
        }

        [DisplayInputField("MaxRepeatColorType")]
        public int MaxRepeatColorType
        {
            get;
            set;
        }

        [DisplayInputField("MaxRepeatShapeType")]
        public int MaxRepeatShapeType
        {
            get;
            set;
        }


        // Common variables
        protected RuleSwitchSequenceGenerator generator = new RuleSwitchSequenceGenerator();

        /// <summary>
        /// Copies the inputs and applies the repeat limits to the generator field; GenerateSequence
        /// later replaces that field once per block, and CreateStimList reapplies the same limits
        /// to each replacement.
        /// </summary>
        public override void Initialize()
        {
            mixedAssessmentSets = this.MixedAssessmentSets;
            colorAssessmentSets = this.ColorAssessmentSets;
            shapeAssessmentSets = this.ShapeAssessmentSets;

            maxRepeatProblemType = this.MaxRepeatProblemType;
            maxRepeatColorType = this.MaxRepeatColorType;
            maxRepeatShapeType = this.MaxRepeatShapeType;

            firstAssessment = this.FirstAssessment;

            
            // Argument order is problem type, then shape, then colour, the same order
            // CreateStimList uses.
            generator.SetRestrictions(maxRepeatProblemType, maxRepeatShapeType, maxRepeatColorType);
        }

        /// <summary>
        /// Builds each block with its own RuleSwitchSequenceGenerator and concatenates them;
        /// single-dimension blocks pass the colour count first and the shape count second with the
        /// other set to 0, and the mixed block uses the one-argument constructor with
        /// mixedAssessmentSets.
        /// </summary>
        public override List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence()
        {
            if (firstAssessment == EFMatCongruency.EFMatCongruencyDatasetItem.FirstAssessment.Shape)
            {
                List<EFMatCongruency.EFMatCongruencyDatasetItem> stimList = CreateStimList(new RuleSwitchSequenceGenerator(0, shapeAssessmentSets, true));
                stimList.AddRange(CreateStimList(new RuleSwitchSequenceGenerator(colorAssessmentSets, 0, true)));
                stimList.AddRange(CreateStimList(new RuleSwitchSequenceGenerator(mixedAssessmentSets)));
                return stimList;
            }
            else
            {
                List<EFMatCongruency.EFMatCongruencyDatasetItem> stimList = CreateStimList(new RuleSwitchSequenceGenerator(colorAssessmentSets, 0, true));
                stimList.AddRange(CreateStimList(new RuleSwitchSequenceGenerator(0, shapeAssessmentSets, true)));
                stimList.AddRange(CreateStimList(new RuleSwitchSequenceGenerator(mixedAssessmentSets)));
                return stimList;
            }
        }

        /// <summary>
        /// Stores gen in the shared generator field before use, so after GenerateSequence the field
        /// holds the mixed-block generator; the restrictions are reapplied because each block's
        /// generator is newly constructed.
        /// </summary>
        private List<EFMatCongruency.EFMatCongruencyDatasetItem> CreateStimList(RuleSwitchSequenceGenerator gen)
        {
            generator = gen;
            generator.SetRestrictions(maxRepeatProblemType, maxRepeatShapeType, maxRepeatColorType);
            return generator.GenerateStimList();
        }
    }
}
