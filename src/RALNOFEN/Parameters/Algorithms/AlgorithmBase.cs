/*
 * Runs trial-by-trial procedures that pick an integer step from correct/incorrect answers. The
 * base class owns the trial count and the step, and pushes every step change into the registered
 * controlled-parameter templates. Subclasses set the first step in Start, move it after each
 * outcome in Advance, and end the run through IsDone. Initialize must run before
 * SubmitTrialResult, which ignores outcomes once IsDone is true. The variants cover up/down
 * staircases, a fixed or shuffled list, a steady climb, an upward scan and a user script.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LightJson;

namespace RALNOFEN.Parameters.Algorithms
{
    /// <summary>
    /// Shared run state of the binary-outcome algorithms: the current step, which every
    /// registered controlled parameter follows, and the trial count.
    /// </summary>
    public abstract class BinaryOutcomeAlgorithmBase : CommonPropertyGroup, IBinaryOutcomeAlgorithm, IControlSource
    {
        /// <summary>
        /// The list starts empty so that SetStep works before any templates are registered.
        /// </summary>
        private List<ControlledParameterTemplate> controlledParameters = new List<ControlledParameterTemplate>();

        protected double GuessRate { get; private set; }
        protected int Trial { get; private set; }
        protected int Step { get; private set; }

        /// <summary>
        /// Replacing the list re-applies the current step, so templates registered after Initialize
        /// start at the step already chosen. Null becomes an empty list.
        /// </summary>
        public void RegisterControlledParameters(List<ControlledParameterTemplate> templates)
        {
            controlledParameters = templates ?? new List<ControlledParameterTemplate>();
            SetStep(Step);
        }

        public void Initialize(double guessRate)
        {
            GuessRate = guessRate;
            // Resetting Trial before Start lets the same object run again. The step is not reset
            // here; Start has to set it.
            Trial = 0;
            Start();
        }

        public void SubmitTrialResult(bool correct)
        {
            // Outcomes that arrive after the run has ended are dropped, so Trial never counts past
            // the end.
            if (IsDone())
            {
                return;
            }

            // Trial is raised before Advance, so Advance sees a count that includes this outcome;
            // on the first answer Trial is already 1.
            Trial++;
            Advance(correct);
        }

        public abstract bool IsDone();

        /// <summary>
        /// The Algorithm entry names the concrete type by its serialization key; subclasses add
        /// their own fields to this object.
        /// </summary>
        public virtual JsonObject GetTrialMetaData() => new JsonObject
        {
            ["Algorithm"] = PropertyGroupExtensions.GetSerializationKey(GetType()),
            ["Trial"] = Trial,
            ["Step"] = Step
        };

        /// <summary>Sets up a new run; must set the first step.</summary>
        protected abstract void Start();

        /// <summary>Takes one trial's outcome (Trial already counts it) and moves the step.</summary>
        protected abstract void Advance(bool correct);

        /// <summary>
        /// This is the only place the step changes, which keeps Step and every template's StepValue
        /// equal.
        /// </summary>
        protected void SetStep(int step)
        {
            Step = step;
            foreach (ControlledParameterTemplate template in controlledParameters)
            {
                template.StepValue = step;
            }
        }

        /// <summary>Parses a list of ints separated by commas, semicolons or spaces.</summary>
        protected static List<int> ParseSteps(string text) =>
            (text ?? "").Split(new[] { ',', ';', ' ', '\n', '\r', '\t' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(int.Parse).ToList();
    }

    /// <summary>
    /// An up/down staircase on the step: HitsToStep correct answers in a row step up by StepSize,
    /// MissesToStep misses in a row step down; a change of direction is a reversal. The run ends
    /// after Reversals reversals; the threshold is the mean step at the last ThresholdReversals.
    /// </summary>
    public abstract class StaircaseAlgorithmBase : BinaryOutcomeAlgorithmBase
    {
        /// <summary>
        /// Holds the step at each reversal, in order. Its count drives IsDone and the stages of
        /// subclasses, and its tail gives Threshold.
        /// </summary>
        private readonly List<int> reversalSteps = new List<int>();
        private int hits;
        private int misses;
        /// <summary>
        /// Holds +1 after the last step up, -1 after a step down, and 0 before the first move; a
        /// reversal needs a nonzero previous direction.
        /// </summary>
        private int lastDirection;

        [DisplayInputField("StartingStep")] public int StartingStep { get; set; }
        [DisplayInputField("HitsToStep")] public int HitsToStep { get; set; }
        [DisplayInputField("MissesToStep")] public int MissesToStep { get; set; }
        [DisplayInputField("ThresholdReversals")] public int ThresholdReversals { get; set; }

        protected int ReversalCount => reversalSteps.Count;

        /// <summary>The step size to use now.</summary>
        protected abstract int CurrentStepSize { get; }

        /// <summary>
        /// With no reversals the current step is returned. Otherwise this is the mean of the last
        /// ThresholdReversals entries, at least one. Reversal steps 5, 3, 6, 4 with
        /// ThresholdReversals 2 skip two entries and average 6 and 4 to 5.
        /// </summary>
        public double Threshold => reversalSteps.Count == 0
            ? Step
            : reversalSteps.Skip(Math.Max(0, reversalSteps.Count - Math.Max(1, ThresholdReversals))).Average();

        protected override void Start()
        {
            reversalSteps.Clear();
            // Clears the streaks and direction so that a previous run does not leak into this one.
            hits = misses = lastDirection = 0;
            SetStep(StartingStep);
        }

        protected override void Advance(bool correct)
        {
            int direction = 0;
            if (correct)
            {
                misses = 0;
                // A hit clears the miss streak, and HitsToStep below 1 counts as 1. With the
                // defaults (HitsToStep 2, MissesToStep 1), two hits in a row step up and any
                // single miss steps down.
                if (++hits >= Math.Max(1, HitsToStep))
                {
                    direction = 1;
                }
            }
            else
            {
                hits = 0;
                if (++misses >= Math.Max(1, MissesToStep))
                {
                    direction = -1;
                }
            }

            // No streak is complete yet, so the step stays where it is.
            if (direction == 0)
            {
                return;
            }

            // Both streaks restart after every move, so the next move needs a fresh full streak.
            hits = misses = 0;
            // The step recorded is the one before the move. After stepping up to 6, a miss records
            // 6 as the reversal and then moves to 6 minus the step size.
            if (lastDirection != 0 && direction != lastDirection)
            {
                reversalSteps.Add(Step);
            }

            lastDirection = direction;
            // CurrentStepSize is read after the reversal is recorded, so a staged subclass already
            // uses the next stage's size for the move that completes a stage.
            SetStep(Step + direction * CurrentStepSize);
        }

        /// <summary>
        /// Adds the reversal count and the running threshold, which equals the current step until
        /// the first reversal.
        /// </summary>
        public override JsonObject GetTrialMetaData()
        {
            JsonObject data = base.GetTrialMetaData();
            data["Reversals"] = ReversalCount;
            data["Threshold"] = Threshold;
            return data;
        }
    }
}

namespace RALNOFEN.Parameters.Algorithms.SimpleStaircase
{
    /// <summary>
    /// An up/down staircase with one fixed step size that ends after Reversals reversals.
    /// </summary>
    [PropertyChoiceTitle("Simple Staircase", "SimpleStaircase")]
    [IntFieldDisplay("StartingStep", "Starting Step", 0)]
    [IntFieldDisplay("HitsToStep", "Correct Answers to Step Up", 2, 1)]
    [IntFieldDisplay("MissesToStep", "Misses to Step Down", 1, 1)]
    [IntFieldDisplay("StepSize", "Step Size", 1, 1)]
    [IntFieldDisplay("Reversals", "Reversals", 12, 1)]
    [IntFieldDisplay("ThresholdReversals", "Reversals in Threshold", 8, 1)]
    public class SimpleStaircaseAlgorithm : StaircaseAlgorithmBase
    {
        [DisplayInputField("StepSize")] public int StepSize { get; set; }
        [DisplayInputField("Reversals")] public int Reversals { get; set; }

        protected override int CurrentStepSize => StepSize;

        /// <summary>
        /// With the defaults of 12 reversals and ThresholdReversals 8, the threshold averages the
        /// last 8 of the 12 reversal steps.
        /// </summary>
        public override bool IsDone() => ReversalCount >= Reversals;
    }
}

namespace RALNOFEN.Parameters.Algorithms.StagedStaircase
{
    /// <summary>A staircase whose step size shrinks stage by stage, ReversalsPerStage reversals a stage.</summary>
    [PropertyChoiceTitle("Staged Staircase", "StagedStaircase")]
    [IntFieldDisplay("StartingStep", "Starting Step", 0)]
    [IntFieldDisplay("HitsToStep", "Correct Answers to Step Up", 2, 1)]
    [IntFieldDisplay("MissesToStep", "Misses to Step Down", 1, 1)]
    [StringFieldDisplay("StepSizes", "Step Sizes by Stage", "4, 2, 1")]
    [IntFieldDisplay("ReversalsPerStage", "Reversals per Stage", 4, 1)]
    [IntFieldDisplay("ThresholdReversals", "Reversals in Threshold", 4, 1)]
    public class StagedStaircaseAlgorithm : StaircaseAlgorithmBase
    {
        /// <summary>
        /// Parsed from StepSizes at each Start, with one entry per stage.
        /// </summary>
        private System.Collections.Generic.List<int> stepSizes;

        [DisplayInputField("StepSizes")] public string StepSizes { get; set; }
        [DisplayInputField("ReversalsPerStage")] public int ReversalsPerStage { get; set; }

        /// <summary>
        /// Counts completed stages: with 4 reversals per stage, reversals 0-3 are stage 0 and 4-7
        /// are stage 1. ReversalsPerStage below 1 counts as 1.
        /// </summary>
        private int Stage => ReversalCount / System.Math.Max(1, ReversalsPerStage);

        /// <summary>
        /// The clamp keeps the index in range; with sizes 4, 2, 1 the step size falls from 4 to 2
        /// to 1 as stages pass.
        /// </summary>
        protected override int CurrentStepSize => stepSizes[System.Math.Min(Stage, stepSizes.Count - 1)];

        protected override void Start()
        {
            stepSizes = ParseSteps(StepSizes);
            // Blank text becomes a single stage of size 1, so CurrentStepSize always has an entry.
            // Non-integer text makes int.Parse throw here.
            if (stepSizes.Count == 0)
            {
                stepSizes.Add(1);
            }

            // base.Start runs after the sizes are built; it resets the reversals and sets the
            // starting step.
            base.Start();
        }

        /// <summary>
        /// With 3 sizes and 4 reversals per stage, the run ends at the 12th reversal.
        /// </summary>
        public override bool IsDone() => Stage >= stepSizes.Count;
    }
}

namespace RALNOFEN.Parameters.Algorithms.FixedPresentation
{
    /// <summary>Presents the listed steps in order, each RepetitionsPerStep times, whatever the answers.</summary>
    [PropertyChoiceTitle("Fixed Presentation", "FixedPresentation")]
    [StringFieldDisplay("Steps", "Steps", "0, 1, 2, 3")]
    [IntFieldDisplay("RepetitionsPerStep", "Repetitions per Step", 1, 1)]
    public class FixedPresentationAlgorithm : BinaryOutcomeAlgorithmBase
    {
        /// <summary>
        /// Holds the whole planned run: entry i is the step of trial i + 1, so index 0 is the first
        /// trial.
        /// </summary>
        protected System.Collections.Generic.List<int> sequence;

        [DisplayInputField("Steps")] public string Steps { get; set; }
        [DisplayInputField("RepetitionsPerStep")] public int RepetitionsPerStep { get; set; }

        /// <summary>
        /// Steps "0, 1" with 2 repetitions give 0, 0, 1, 1; RepetitionsPerStep below 1 counts as 1.
        /// Subclasses override this to change the order.
        /// </summary>
        protected virtual System.Collections.Generic.List<int> BuildSequence() =>
            ParseSteps(Steps).SelectMany(s => Enumerable.Repeat(s, System.Math.Max(1, RepetitionsPerStep))).ToList();

        protected override void Start()
        {
            sequence = BuildSequence();
            // An empty list starts at step 0, and IsDone is then true at once.
            SetStep(sequence.Count > 0 ? sequence[0] : 0);
        }

        protected override void Advance(bool correct)
        {
            // After the last trial, Trial equals the count, so the guard keeps the index in range
            // and the step is left as it is.
            if (Trial < sequence.Count)
            {
                SetStep(sequence[Trial]);
            }
        }

        public override bool IsDone() => Trial >= sequence.Count;
    }
}

namespace RALNOFEN.Parameters.Algorithms.ConstantStimulus
{
    using RALNOFEN.Extensions;

    /// <summary>The method of constant stimuli: the listed steps, each repeated, in random order.</summary>
    [PropertyChoiceTitle("Constant Stimulus", "ConstantStimulus")]
    [StringFieldDisplay("Steps", "Steps", "0, 1, 2, 3")]
    [IntFieldDisplay("RepetitionsPerStep", "Repetitions per Step", 10, 1)]
    public class ConstantStimulusAlgorithm : FixedPresentation.FixedPresentationAlgorithm
    {
        /// <summary>
        /// Only the order differs from the base: the base list passes through Shuffled each time
        /// Start builds the sequence.
        /// </summary>
        protected override System.Collections.Generic.List<int> BuildSequence() => base.BuildSequence().Shuffled();
    }
}

namespace RALNOFEN.Parameters.Algorithms.Progressive
{
    /// <summary>Moves up by StepSize every TrialsPerStep trials, whatever the answers, for TotalTrials trials.</summary>
    [PropertyChoiceTitle("Progressive", "Progressive")]
    [IntFieldDisplay("StartingStep", "Starting Step", 0)]
    [IntFieldDisplay("StepSize", "Step Size", 1)]
    [IntFieldDisplay("TrialsPerStep", "Trials per Step", 4, 1)]
    [IntFieldDisplay("TotalTrials", "Total Trials", 40, 1)]
    public class ProgressiveAlgorithm : BinaryOutcomeAlgorithmBase
    {
        [DisplayInputField("StartingStep")] public int StartingStep { get; set; }
        [DisplayInputField("StepSize")] public int StepSize { get; set; }
        [DisplayInputField("TrialsPerStep")] public int TrialsPerStep { get; set; }
        [DisplayInputField("TotalTrials")] public int TotalTrials { get; set; }

        protected override void Start() => SetStep(StartingStep);

        /// <summary>
        /// The step is computed from Trial rather than accumulated. With StartingStep 0, StepSize 1
        /// and TrialsPerStep 4, trials 1-4 run at step 0 and trials 5-8 at step 1.
        /// </summary>
        protected override void Advance(bool correct) =>
            SetStep(StartingStep + StepSize * (Trial / System.Math.Max(1, TrialsPerStep)));

        /// <summary>
        /// With TotalTrials 40, the run ends after the 40th outcome.
        /// </summary>
        public override bool IsDone() => Trial >= TotalTrials;
    }
}

namespace RALNOFEN.Parameters.Algorithms.AdaptiveScan
{
    /// <summary>
    /// Scans upward: every correct answer moves up by StepSize, a miss stays; the run ends after
    /// MaxErrors misses or MaxTrials trials. The threshold is the highest step answered correctly.
    /// </summary>
    [PropertyChoiceTitle("Adaptive Scan", "AdaptiveScan")]
    [IntFieldDisplay("StartingStep", "Starting Step", 0)]
    [IntFieldDisplay("StepSize", "Step Size", 1, 1)]
    [IntFieldDisplay("MaxErrors", "Errors to End", 3, 1)]
    [IntFieldDisplay("MaxTrials", "Maximum Trials", 40, 1)]
    public class AdaptiveScanAlgorithm : BinaryOutcomeAlgorithmBase
    {
        /// <summary>
        /// Counts misses so far; they need not be consecutive.
        /// </summary>
        private int errors;

        [DisplayInputField("StartingStep")] public int StartingStep { get; set; }
        [DisplayInputField("StepSize")] public int StepSize { get; set; }
        [DisplayInputField("MaxErrors")] public int MaxErrors { get; set; }
        [DisplayInputField("MaxTrials")] public int MaxTrials { get; set; }

        public int HighestCorrectStep { get; private set; }

        protected override void Start()
        {
            errors = 0;
            // Starting one StepSize below the start means a run with no correct answer reports
            // StartingStep - StepSize as its threshold.
            HighestCorrectStep = StartingStep - StepSize;
            SetStep(StartingStep);
        }

        protected override void Advance(bool correct)
        {
            if (correct)
            {
                HighestCorrectStep = System.Math.Max(HighestCorrectStep, Step);
                SetStep(Step + StepSize);
            }
            else
            {
                // A miss leaves the step unchanged, so the same step is tried again.
                errors++;
            }
        }

        /// <summary>
        /// Either limit ends the run; with the defaults, three misses anywhere end it before 40
        /// trials.
        /// </summary>
        public override bool IsDone() => errors >= MaxErrors || Trial >= MaxTrials;

        public override JsonObject GetTrialMetaData()
        {
            JsonObject data = base.GetTrialMetaData();
            data["Errors"] = errors;
            // Here Threshold is the highest step answered correctly, not a reversal average.
            data["Threshold"] = HighestCorrectStep;
            return data;
        }
    }
}

namespace RALNOFEN.Parameters.Algorithms.Scripted
{
    using RALNOFEN.Scripting;

    /// <summary>
    /// The script decides: int NextStep(int step, bool correct) gives the next step, and
    /// bool IsDone(int trial) ends the run.
    /// </summary>
    [PropertyChoiceTitle("Scripted", "Scripted")]
    [IntFieldDisplay("StartingStep", "Starting Step", 0)]
    [ScriptFieldDisplay("Script", "Script", DEFAULT_SCRIPT)]
    public class ScriptedAlgorithm : BinaryOutcomeAlgorithmBase
    {
        /// <summary>
        /// The default script climbs one step per correct answer, drops one per miss, and ends once
        /// the trial count reaches 40.
        /// </summary>
        private const string DEFAULT_SCRIPT = "int NextStep(int step, bool correct)\n" +
                                              "{\n" +
                                              "    if (correct) return step + 1;\n" +
                                              "    return step - 1;\n" +
                                              "}\n" +
                                              "\n" +
                                              "bool IsDone(int trial)\n" +
                                              "{\n" +
                                              "    return trial >= 40;\n" +
                                              "}";

        private Script scriptObject;
        private ScriptRuntimeContext scriptContext;

        [DisplayInputField("StartingStep")] public int StartingStep { get; set; }
        [DisplayInputField("Script")] public string ScriptText { get; set; }

        protected override void Start()
        {
            // The script is parsed at each Start against the two required signatures, so edits to
            // ScriptText apply from the next run.
            scriptObject = ScriptParser.LexAndParseScript(ScriptText,
                new FunctionSignature("NextStep", typeof(int), new ArgumentData("step", typeof(int)), new ArgumentData("correct", typeof(bool))),
                new FunctionSignature("IsDone", typeof(bool), new ArgumentData("trial", typeof(int))));
            // A fresh context is created for each run, and both NextStep and IsDone are called
            // with this same context.
            scriptContext = scriptObject.PrepareScript(new GlobalRuntimeContext());
            SetStep(StartingStep);
        }

        /// <summary>
        /// Whatever NextStep returns becomes the step, with no bounds applied.
        /// </summary>
        protected override void Advance(bool correct) =>
            SetStep(scriptObject.ExecuteFunction<int>("NextStep", scriptContext, Step, correct));

        /// <summary>
        /// The trial count passed in already includes the latest outcome.
        /// </summary>
        public override bool IsDone() => scriptObject.ExecuteFunction<bool>("IsDone", scriptContext, Trial);
    }
}
