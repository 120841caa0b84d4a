/*
 * Runs the matrix reasoning stage as a list of steps built in BeginTask, switching between the
 * stats screen, which shows each step's text, and the trial screen. NextStep advances the list;
 * Play moves on or starts the practice or assessment trials. Trials share per-problem arrays of
 * responses and reaction times, plus the current block's start, size and deadline. ShowTrial draws
 * a problem, Update enforces the deadline and refreshes the buttons each frame, and Next and
 * Previous move within a block. Practice answers end in a feedback coroutine and assessment blocks
 * end in EndBlock, which scores, logs and moves on.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;

namespace Cognitive.MatrixReasoning
{
    /// <summary>
    /// The 'engine' of the matrix reasoning task. The stats screen shows each step's
    /// instructions (opening screen, tutorial pages, practice, assessment) and hands back through
    /// Play. A problem is a three by three matrix with its last cell missing and eight answers; the
    /// stage's PracticeTrials and Trials list the problems as "name:answer" (answer 1 to 8),
    /// separated by commas or lines. Practice answers get feedback, and more errors than allowed
    /// repeat the practice once. The assessment runs in one timed block (AssessmentTime) or in the
    /// blocks of the stage's block behaviour, each with its own time limit and submit delay;
    /// problems left unanswered when time runs out count as no response. Each answer is a row of
    /// the MatrixReasoningTrial log, and the assessment's totals are the stage's entry in the
    /// battery log. Problem pictures are placeholders.
    /// </summary>
    public class MatrixReasoningEngine : ModePanel
    {
        /// <summary>
        /// Tutorial_1 is the opening instructions and Tutorial_2 to Tutorial_6 are the tutorial
        /// pages. Practice and Assessment are the only steps whose continue starts trials; the
        /// others just advance.
        /// </summary>
        public enum Stage
        {
            Tutorial_1 = 0,
            Tutorial_2,
            Tutorial_3,
            Tutorial_4,
            Tutorial_5,
            Tutorial_6,
            Practice,
            Assessment
        }

        /// <summary>
        /// Any value other than None and Assessment runs practice alone. Those whose names end in
        /// _And_Remedial also allow the single repeat after too many errors.
        /// </summary>
        public enum TaskOnlyType
        {
            None = 0,
            UCMRT_Practice,
            UCMRT_Practice_And_Remedial,
            RAPM_Practice,
            RAPM_Practice_And_Remedial,
            UCMRT_Standard_Practice,
            UCMRT_Standard_Practice_And_Remedial,
            Assessment
        }

        /// <summary>
        /// The forms a stage can give.
        /// </summary>
        public enum Set
        {
            /// <summary>
            /// FormNumber is cast straight to this enum, and the member's name is both logged as
            /// Form and mapped to a picture set by its text. Reordering or renaming members changes
            /// both.
            /// </summary>
            UCMRT_A = 0,
            UCMRT_B,
            UCMRT_D,
            UCMRT_E,
            UCMRTs_A,
            UCMRTs_B,
            UCMRTs_C,
            WIRCS_UCMRT_A,
            WIRCS_UCMRT_B,
            WIRCS_UCMRT_C,
            WIRCS_UCMRT_D,
            RAPMBGC_A,
            RAPMBGC_B,
            WIRCS_RAPMBGC_A1,
            WIRCS_RAPMBGC_A2,
            WIRCS_RAPMBGC_B1,
            WIRCS_RAPMBGC_B2,
            WIRCS_RAPM_C,
            WIRCS_RAPM_DX,
            WIRCS_RAPM_DY,
            UCMRT_Standard_A,
            UCMRT_Standard_B,
            UCMRT_Standard_C,
            WIRCS_RAPM_A1O,
            WIRCS_RAPM_B1O
        }

        /// <summary>
        /// The picture sets the forms draw from; those from SetD_1 to SetE_1 are drawn padded.
        /// </summary>
        public enum ProblemSet
        {
            Practice = 0,
            SetA_1,
            SetB_1,
            SetC_1,
            SetD_1,
            SetD_2,
            SetE_1,
            RAPM_1
        }

        private const int MatrixSize = 3;
        /// <summary>
        /// ParseProblems accepts answers up to twice this, 1 to 8.
        /// </summary>
        private const int AnswersPerRow = 4;
        /// <summary>
        /// Seconds the practice highlight stays up, counted in scaled game time through
        /// WaitForSeconds.
        /// </summary>
        private const float PracticeFeedbackTime = 1f;

        [Header("Screens"), SerializeField]
        private MatrixReasoningStats stats;
        [SerializeField]
        private MatrixRow[] problemRows;
        [SerializeField]
        private MatrixRow[] answerRows;
        [SerializeField]
        private GameObject matrixButtonPrefab;
        [SerializeField]
        private CoreTutorial.GeneralTutorialSceneObjectSource tutorialSceneObjectSource;
        [SerializeField]
        private Sprite exampleImage;

        [Header("Trial Elements"), SerializeField]
        private Button nextButton;
        [SerializeField]
        private Button previousButton;
        [SerializeField]
        private Text timerText;
        [SerializeField]
        private Text progressText;

        private class Problem
        {
            public string Name;
            public int Answer;
        }

        private ConfigurationOptions configuration;
        private MatrixReasoningStageInfo stageInfo;
        private GlobalRuntimeContext scriptContext;
        private GeneralPartLog trialLog;
        private ProblemSet problemSet;

        /// <summary>
        /// The steps in run order; stepIndex points at the one whose instructions are showing or
        /// whose trials are running.
        /// </summary>
        private readonly List<Stage> steps = new List<Stage>();
        private int stepIndex;
        /// <summary>
        /// True only during the one repeat of practice; NextStep clears it.
        /// </summary>
        private bool remedial;
        /// <summary>
        /// Set once the step list is exhausted; after that, Play leaves the stage.
        /// </summary>
        private bool ended;

        private List<Problem> practiceProblems = new List<Problem>();
        private List<Problem> assessmentProblems = new List<Problem>();
        private List<Problem> problems;
        private List<int> blockSizes;
        private Stage trialStage;
        /// <summary>
        /// For each problem of the current run, the chosen slot index from 0 to 7, or -1 while
        /// unanswered.
        /// </summary>
        private int[] responses;
        /// <summary>
        /// Time from a problem's latest showing to its latest selection, in Epoch.Time units.
        /// </summary>
        private double[] reactionTimes;
        private int trialIndex;
        private int blockIndex;
        /// <summary>
        /// Index in problems of the current block's first problem; Previous never goes below it.
        /// </summary>
        private int blockStart;
        private bool inTrials;
        private bool showingFeedback;
        /// <summary>
        /// Unity's Time.time at block start. deadline is on the same clock, and a deadline of 0
        /// means no time limit.
        /// </summary>
        private float blockStartTime;
        private float deadline;
        /// <summary>
        /// Epoch.Time when the current problem was last drawn, so revisiting a problem restarts its
        /// reaction time.
        /// </summary>
        private double shownTime;
        private double assessmentStartTime;
        /// <summary>
        /// Assessment totals summed over all blocks; practice answers never add to them.
        /// </summary>
        private int hits, misses, noResponses;

        public ConfigurationOptions Configuration => configuration;

        private void Awake()
        {
            // Listeners are added once here rather than in BeginTask, so running the task again
            // does not stack a second handler on each button.
            nextButton.onClick.AddListener(NextPressed);
            previousButton.onClick.AddListener(PreviousPressed);
        }

        public void BeginTask(MatrixReasoningStageInfo stageInfo, GlobalRuntimeContext scriptContext)
        {
            this.stageInfo = stageInfo;
            this.scriptContext = scriptContext;
            // Parameters are initialized against the script context before any of them is read
            // below.
            stageInfo.InitializeParameters(scriptContext);
            configuration = BatteryManager.GetConfiguration<ConfigurationOptions>();
            // Without a battery configuration, a fresh one initialized by InitializeProperties
            // supplies the texts.
            if (configuration == null)
            {
                configuration = new ConfigurationOptions();
                configuration.InitializeProperties();
            }

            // For example, a FormNumber of 21 is UCMRT_Standard_B, whose last letter picks SetB_1.
            problemSet = ProblemSetOf((Set)stageInfo.FormNumber);
            practiceProblems = ParseProblems(stageInfo.PracticeTrials);
            assessmentProblems = ParseProblems(stageInfo.Trials);
            // One trial log serves the whole stage, including a practice repeat; NextStep closes
            // it after the last step.
            trialLog = LogManager.CreateGeneralLog("MatrixReasoningTrial", stageInfo.Serialize(), scriptContext.Serialize());
            hits = misses = noResponses = 0;
            remedial = false;
            ended = false;
            inTrials = false;

            // Answer buttons are set up before any step, so the slots are ready whenever trials
            // start; the trial screen stays hidden until then.
            PrepareRows();
            ShowTrialScreen(false);
            nextButton.GetComponentInChildren<Text>(true).text = configuration.NextButton;

            steps.Clear();
            switch (stageInfo.TaskOnlyType)
            {
                case TaskOnlyType.None:
                    if (stageInfo.ShowInstructions) steps.Add(Stage.Tutorial_1);
                    if (stageInfo.ShowTutorial) steps.AddRange(new[] { Stage.Tutorial_2, Stage.Tutorial_3, Stage.Tutorial_4, Stage.Tutorial_5, Stage.Tutorial_6 });
                    // Practice is added only when there are practice problems, and for None the
                    // list always ends with Assessment.
                    if (stageInfo.ShowPractice && practiceProblems.Count > 0) steps.Add(Stage.Practice);
                    steps.Add(Stage.Assessment);
                    break;
                case TaskOnlyType.Assessment:
                    steps.Add(Stage.Assessment);
                    break;
                default:
                    steps.Add(Stage.Practice);
                    break;
            }

            // Starting at -1 lets NextStep's increment land on the first step.
            stepIndex = -1;
            NextStep();
        }

        /// <summary>
        /// The stats screen's continue: the instructions read, the step they open starts.
        /// </summary>
        public void Play()
        {
            // After the last step, the stats screen's continue leaves the stage; with no end
            // screen, NextStep has already left it.
            if (ended)
            {
                BatteryManager.AdvanceBatteryStage();
                return;
            }

            // A practice repeat reaches here with stepIndex still on Practice, so the same
            // continue restarts practice.
            Stage step = steps[stepIndex];
            if (step == Stage.Practice || step == Stage.Assessment)
            {
                StartTrials(step);
            }
            else
            {
                NextStep();
            }
        }

        /// <summary>
        /// An answer slot was tapped: it becomes the problem's answer until the next press.
        /// </summary>
        public void HandleSelection(int index)
        {
            // Taps are ignored outside trials and while practice feedback is up, so the answer
            // cannot change under the highlight.
            if (!inTrials || showingFeedback) return;
            responses[trialIndex] = index;
            // Each new tap overwrites both values, so the logged time is that of the last
            // selection.
            reactionTimes[trialIndex] = Epoch.Time - shownTime;
            // Every answer row is told the index, so the slot with that index, in whichever row,
            // shows as selected and the rest as normal.
            foreach (MatrixRow row in answerRows) row.UpdateSelection(index);
            UpdateNavigation();
        }

        #region Durations for the instructions

        /// <summary>
        /// Block mode needs a block behaviour that reports itself block-based; otherwise the
        /// assessment is a single block.
        /// </summary>
        public bool IsBlockBasedMode() => stageInfo.BlockBehavior != null && stageInfo.BlockBehavior.IsBlockBased;

        /// <summary>
        /// Counts blocks with the same splitting StartTrials uses, so the number matches the run.
        /// </summary>
        public int GetNumberOfBlocks() => BlockSizes(assessmentProblems.Count).Count;

        public int GetNumberOfTrials() => assessmentProblems.Count;

        /// <summary>
        /// A block's time limit in minutes; 0 when it has none.
        /// </summary>
        public double GetBlockDuration(int blockIndex)
        {
            // Outside block mode every block is the one timed assessment. AssessmentTime is in
            // seconds, so 600 gives 10 minutes.
            if (!IsBlockBasedMode()) return stageInfo.AssessmentTime / 60.0;
            IMatrixReasoningBlockTimeLimit limit = stageInfo.BlockBehavior.GetBlockTimeLimit();
            // StartBlock turns this back into seconds, so a limit of 90 seconds is 1.5 here and 90
            // again there.
            return limit == null ? 0 : limit.GetBlockTimeLimitSeconds(blockIndex) / 60.0;
        }

        /// <summary>
        /// The assessment's time in minutes.
        /// </summary>
        public double GetTaskDuration() =>
            IsBlockBasedMode() ? Enumerable.Range(0, GetNumberOfBlocks()).Sum(GetBlockDuration) : stageInfo.AssessmentTime / 60.0;

        public Sprite GetExampleImage(Stage stage) => exampleImage;

        #endregion

        private void NextStep()
        {
            // Leaving a step always ends any practice repeat.
            remedial = false;
            stepIndex++;
            if (stepIndex < steps.Count)
            {
                ShowInstructions(steps[stepIndex]);
                return;
            }

            ended = true;
            // The trial log is closed when the step list runs out, after the assessment's rows are
            // written.
            trialLog?.CloseFile();
            if (!stageInfo.ShowEndScreen)
            {
                // Without an end screen the stage is left at once, and Play is never needed to
                // leave.
                BatteryManager.AdvanceBatteryStage();
            }
            else if (stageInfo.ShowEndingScore)
            {
                // The totals shown count only assessment answers.
                stats.DisplayStats(hits, misses, noResponses);
            }
            else
            {
                stats.DisplayEnd();
            }
        }

        /// <summary>
        /// The stats screen fills its (active) labels, so it is shown before it is filled.
        /// </summary>
        private void ShowInstructions(Stage stage)
        {
            stats.gameObject.SetActive(true);
            stats.DisplayInstructions(stage, remedial);
        }

        private void StartTrials(Stage stage)
        {
            trialStage = stage;
            problems = stage == Stage.Practice ? practiceProblems : assessmentProblems;
            // Every answer starts at -1 on each run, so a practice repeat starts blank.
            responses = Enumerable.Repeat(-1, problems.Count).ToArray();
            reactionTimes = new double[problems.Count];
            // Practice runs as one block of all its problems; only the assessment is split by
            // BlockSizes.
            blockSizes = stage == Stage.Assessment ? BlockSizes(problems.Count) : new List<int> { problems.Count };
            // Only the assessment stamps its start time, which the battery log uses for its time
            // and for Duration.
            if (stage == Stage.Assessment) assessmentStartTime = Epoch.Time;
            blockIndex = 0;
            blockStart = 0;
            trialIndex = 0;
            inTrials = true;
            StartBlock();
        }

        private void StartBlock()
        {
            blockStartTime = Time.time;
            // Practice gets no limit. The assessment takes its block's limit in block mode, or
            // AssessmentTime otherwise, both in seconds.
            float limit = trialStage != Stage.Assessment ? 0f
                : IsBlockBasedMode() ? (float)(GetBlockDuration(blockIndex) * 60.0)
                : stageInfo.AssessmentTime;
            // A limit of 0 or less leaves deadline at 0, which Update reads as untimed. For
            // example, a limit of 120 starting at time 30.5 gives a deadline of 150.5.
            deadline = limit > 0 ? blockStartTime + limit : 0f;
            ShowTrialScreen(true);
            ShowTrial();
        }

        private void Update()
        {
            if (!inTrials) return;
            if (deadline > 0)
            {
                // Rounded up, so 12.3 seconds left shows 13; the display reads 0 only at the
                // deadline itself.
                timerText.text = Mathf.CeilToInt(Mathf.Max(0f, deadline - Time.time)).ToString();
                if (Time.time >= deadline)
                {
                    // Running out of time submits the block the same way Next does on its last
                    // problem.
                    EndBlock();
                    return;
                }
            }
            // Navigation is refreshed every frame because the submit delay unlocks with the
            // passing of time alone.
            UpdateNavigation();
        }

        private void ShowTrial()
        {
            Problem problem = problems[trialIndex];
            for (int row = 0; row < problemRows.Length; row++)
            {
                for (int slot = 0; slot < MatrixSize; slot++)
                {
                    // With three problem rows the blank cell is row 2, slot 2, and its image is
                    // set to null.
                    bool missing = row == problemRows.Length - 1 && slot == MatrixSize - 1;
                    // Cell names join the problem name with row and slot; a problem named m4 gives
                    // m4_01 for row 0, slot 1.
                    problemRows[row].SetImage(slot, missing ? null : Placeholder($"{problem.Name}_{row}{slot}"), problemSet);
                }
            }
            for (int row = 0; row < answerRows.Length; row++)
            {
                for (int slot = 0; slot < AnswersPerRow; slot++)
                {
                    // Answer slots are numbered across rows from 1, so row 1, slot 2 is A7, the
                    // picture for stored answer 6.
                    answerRows[row].SetImage(slot, Placeholder($"{problem.Name}_A{row * AnswersPerRow + slot + 1}"), problemSet);
                }
                // Restores the highlight of an earlier choice when a problem is revisited.
                answerRows[row].UpdateSelection(responses[trialIndex]);
            }

            progressText.text = $"{trialIndex + 1} / {problems.Count}";
            timerText.text = "";
            // Each showing restarts the reaction-time clock.
            shownTime = Epoch.Time;
            UpdateNavigation();
        }

        private void UpdateNavigation()
        {
            bool answered = responses[trialIndex] >= 0;
            // The submit delay applies only to assessment blocks in block mode whose behaviour has
            // a time limit object; otherwise it is 0.
            float submitDelay = trialStage == Stage.Assessment && IsBlockBasedMode() && stageInfo.BlockBehavior.GetBlockTimeLimit() != null
                ? stageInfo.BlockBehavior.GetBlockTimeLimit().GetBlockSubmitDelaySeconds(blockIndex) : 0f;
            // For a block starting at 10 with size 5, the last problem is index 14.
            bool lastOfBlock = trialIndex == blockStart + blockSizes[blockIndex] - 1;
            // Practice needs an answer; in the assessment a problem may be passed over, but the
            // block is submitted only after its submit delay.
            nextButton.interactable = !showingFeedback && (trialStage == Stage.Practice ? answered : !lastOfBlock || Time.time - blockStartTime >= submitDelay);
            // Previous appears only in the assessment, and only when the stage enables it.
            previousButton.gameObject.SetActive(trialStage == Stage.Assessment && stageInfo.EnablePreviousButton);
            // Previous cannot cross back into an earlier block.
            previousButton.interactable = !showingFeedback && trialIndex > blockStart;
        }

        private void NextPressed()
        {
            if (!inTrials || showingFeedback) return;
            if (trialStage == Stage.Practice)
            {
                // In practice, Next always submits: the feedback coroutine scores the answer and
                // moves on.
                StartCoroutine(PracticeFeedback());
                return;
            }

            // Before the block's last problem Next only advances; on the last problem it submits
            // the block.
            if (trialIndex < blockStart + blockSizes[blockIndex] - 1)
            {
                trialIndex++;
                ShowTrial();
            }
            else
            {
                EndBlock();
            }
        }

        private void PreviousPressed()
        {
            // These guards repeat the button's interactable rule, so the block's first problem
            // stays the floor.
            if (!inTrials || showingFeedback || trialIndex <= blockStart) return;
            trialIndex--;
            ShowTrial();
        }

        private IEnumerator PracticeFeedback()
        {
            Problem problem = problems[trialIndex];
            int response = responses[trialIndex];
            bool correct = response == problem.Answer;
            // The answer is logged before the highlight, recording the choice as submitted.
            LogTrial(trialIndex, correct);
            // Blocking input first keeps taps and Next from changing the answer while it is
            // highlighted.
            showingFeedback = true;
            UpdateNavigation();
            // A right answer passes -1 as the wrong slot, so only the correct slot is colored.
            foreach (MatrixRow row in answerRows) row.PracticeHighlight(problem.Answer, correct ? -1 : response);
            yield return new WaitForSeconds(PracticeFeedbackTime);
            showingFeedback = false;

            if (trialIndex < problems.Count - 1)
            {
                trialIndex++;
                ShowTrial();
                yield break;
            }

            inTrials = false;
            ShowTrialScreen(false);
            // Errors are counted over all practice problems once the last one is done.
            int errors = Enumerable.Range(0, problems.Count).Count(i => responses[i] != problems[i].Answer);
            // None and names ending in _And_Remedial, such as UCMRT_Practice_And_Remedial, allow
            // the repeat; UCMRT_Practice and RAPM_Practice do not.
            bool remedialAllowed = stageInfo.TaskOnlyType == TaskOnlyType.None || stageInfo.TaskOnlyType.ToString().EndsWith("_And_Remedial");
            // With TutorialAllowedErrors 1, two wrong answers repeat practice, but only once,
            // since remedial is already set during the repeat.
            if (errors > stageInfo.TutorialAllowedErrors && remedialAllowed && !remedial)
            {
                remedial = true;
                // Stays on the Practice step, so the stats screen's continue restarts practice
                // through Play.
                ShowInstructions(Stage.Practice);
            }
            else
            {
                NextStep();
            }
        }

        /// <summary>
        /// Ends the block (submitted or out of time): its problems are scored and logged, those
        /// without an answer as no response.
        /// </summary>
        private void EndBlock()
        {
            // Every problem of the block is scored, answered or not, whether the block ended by
            // Next or by time.
            int end = blockStart + blockSizes[blockIndex];
            for (int i = blockStart; i < end; i++)
            {
                bool correct = responses[i] == problems[i].Answer;
                // An unanswered problem counts as no response, never as a miss, though its row is
                // logged with Correct false.
                if (responses[i] < 0) noResponses++;
                else if (correct) hits++;
                else misses++;
                // Logged with the current block index, before it advances.
                LogTrial(i, correct);
            }

            blockIndex++;
            if (blockIndex < blockSizes.Count)
            {
                // The next block starts where this one ended, and StartBlock gives it a fresh
                // timer.
                blockStart = end;
                trialIndex = blockStart;
                StartBlock();
                return;
            }

            inTrials = false;
            ShowTrialScreen(false);
            // The battery entry is written once, after the last block, with the totals of all
            // blocks.
            LogManager.GetBatteryLog().LogJsonObject("MatrixReasoning", assessmentStartTime, new JsonObject
            {
                { "Parameters", stageInfo.Serialize() },
                { "Form", ((Set)stageInfo.FormNumber).ToString() },
                { "TotalTrials", problems.Count },
                { "Hits", hits },
                { "Misses", misses },
                { "NoResponse", noResponses },
                { "Duration", Epoch.Time - assessmentStartTime }
            });
            NextStep();
        }

        private void LogTrial(int index, bool correct)
        {
            // Answers are stored 0-based and logged 1-based, so a stored 4 logs as 5. An
            // unanswered problem logs Response 0 and ReactionTime -1.
            trialLog.LogJsonObject(new JsonObject
            {
                { "Stage", trialStage.ToString() },
                { "Remedial", remedial },
                { "Block", trialStage == Stage.Assessment ? blockIndex : 0 },
                { "Trial", index },
                { "Problem", problems[index].Name },
                { "CorrectAnswer", problems[index].Answer + 1 },
                { "Response", responses[index] + 1 },
                { "Correct", correct },
                { "ReactionTime", responses[index] >= 0 ? reactionTimes[index] : -1 },
                { "Time", Epoch.Time }
            });
        }

        /// <summary>
        /// The sizes of the assessment's blocks; one block of every problem when not in block mode.
        /// Sizes past the behaviour's list, or past the problems, end with the problems left.
        /// </summary>
        private List<int> BlockSizes(int trialCount)
        {
            var sizes = new List<int>();
            if (!IsBlockBasedMode())
            {
                // Outside block mode there is one block of every problem; a count of 0 gives one
                // block of size 0.
                sizes.Add(trialCount);
                return sizes;
            }

            int covered = 0;
            // Each pass adds at least one problem, so the loop ends; 0 problems in block mode
            // gives no blocks.
            while (covered < trialCount)
            {
                int size;
                // A request past the behaviour's list that throws IndexOutOfRangeException is
                // taken as the rest of the problems, and so is a size of 0 or less.
                try { size = stageInfo.BlockBehavior.GetBlockSize(sizes.Count, trialCount); }
                catch (IndexOutOfRangeException) { size = trialCount - covered; }
                if (size <= 0) size = trialCount - covered;
                // With 20 problems and sizes 8, 8, 8, the blocks are 8, 8 and 4.
                size = Math.Min(size, trialCount - covered);
                sizes.Add(size);
                covered += size;
            }
            return sizes;
        }

        private void PrepareRows()
        {
            for (int row = 0; row < problemRows.Length; row++)
            {
                problemRows[row].PrepareSlots(row, MatrixSize, false, matrixButtonPrefab, tutorialSceneObjectSource, "Row");
            }
            int index = 0;
            for (int row = 0; row < answerRows.Length; row++)
            {
                // Answer rows continue the row numbering after the problem rows. The running slot
                // index is handed into each row and taken back from it, so answer slots are
                // numbered across rows rather than restarting, matching stored answers 0 to 7.
                answerRows[row].PrepareSlots(problemRows.Length + row, AnswersPerRow, true, matrixButtonPrefab, tutorialSceneObjectSource, "Row");
                index = answerRows[row].SetUpButtons(this, index);
            }
        }

        private void ShowTrialScreen(bool show)
        {
            foreach (MatrixRow row in problemRows.Concat(answerRows)) row.gameObject.SetActive(show);
            nextButton.gameObject.SetActive(show);
            previousButton.gameObject.SetActive(show);
            timerText.gameObject.SetActive(show);
            progressText.gameObject.SetActive(show);
        }

        private static Sprite Placeholder(string name)
        {
            // Each call makes a new 2 by 2 texture and sprite that carries only the given name.
            Sprite sprite = Sprite.Create(new Texture2D(2, 2), new Rect(0, 0, 2, 2), new Vector2(0.5f, 0.5f));
            sprite.name = name;
            return sprite;
        }

        private static List<Problem> ParseProblems(string text)
        {
            var list = new List<Problem>();
            // Commas, semicolons and line breaks all separate entries, and null text yields an
            // empty list.
            foreach (string entry in (text ?? "").Split(new[] { ',', ';', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries))
            {
                string[] parts = entry.Split(':');
                // "m4:3" stores answer 2; "m4:9", "m4" and "a:b:3" are rejected with an error.
                // Entries of only spaces are dropped without a message.
                if (parts.Length == 2 && int.TryParse(parts[1].Trim(), out int answer) && answer >= 1 && answer <= 2 * AnswersPerRow)
                {
                    list.Add(new Problem { Name = parts[0].Trim(), Answer = answer - 1 });
                }
                else if (!string.IsNullOrWhiteSpace(entry))
                {
                    Debug.LogError($"Matrix reasoning problem \"{entry.Trim()}\" is not of the form name:answer (1 to {2 * AnswersPerRow}); left out.");
                }
            }
            return list;
        }

        private static ProblemSet ProblemSetOf(Set form)
        {
            string name = form.ToString();
            // Every RAPM form maps to RAPM_1 by this name test, before the letter rule below.
            if (name.Contains("RAPM")) return ProblemSet.RAPM_1;
            if (name.EndsWith("DX") || name.EndsWith("DY")) return ProblemSet.SetD_2;
            // The letter after the last underscore picks the set: UCMRTs_C gives SetC_1, and
            // UCMRT_E falls to SetE_1.
            switch (name[name.LastIndexOf('_') + 1])
            {
                case 'A': return ProblemSet.SetA_1;
                case 'B': return ProblemSet.SetB_1;
                case 'C': return ProblemSet.SetC_1;
                case 'D': return ProblemSet.SetD_1;
                default: return ProblemSet.SetE_1;
            }
        }

        public override void FocusAcquired()
        {
        }

        public override void FocusLost()
        {
            // Losing focus stops any feedback wait, and clearing inTrials halts Update's timer and
            // navigation.
            StopAllCoroutines();
            inTrials = false;
            showingFeedback = false;
        }

        /// <summary>
        /// The keys here match the DisplayInputField keys of the properties below one for one, so
        /// adding a text means adding both an attribute and a property.
        /// </summary>
        [PropertyChoiceTitle("Matrix Reasoning Options", "MatrixReasoningOptions")]
        [StringFieldDisplay("EstimatedTime", "Estimated Time", "This task takes about {T} minutes.")]
        [StringFieldDisplay("BeginButton", "Begin Button", "Begin")]
        [StringFieldDisplay("NextButton", "Next Button", "Next")]
        [StringFieldDisplay("InstructionsTitle", "Instructions Title", "Instructions")]
        [StringFieldDisplay("InstructionsLine1", "Instructions Line 1", "Each problem is a pattern of pictures with one missing.")]
        [StringFieldDisplay("InstructionsLine2", "Instructions Line 2", "Find the picture below that completes the pattern.")]
        [StringFieldDisplay("InstructionsLine3", "Instructions Line 3", "Tap it, then tap Next.")]
        [StringFieldDisplay("PracticeText1", "Practice Text 1", "Let's practice first.")]
        [StringFieldDisplay("PracticeText2", "Practice Text 2", "Let's practice again.")]
        [StringFieldDisplay("PracticeText3", "Practice Text 3", "Pick the picture that completes the pattern.")]
        [StringFieldDisplay("PracticeText4", "Practice Text 4", "The right answer turns green, a wrong one red.")]
        [StringFieldDisplay("PracticeText5", "Practice Text 5", "Tap the button below to start.")]
        [StringFieldDisplay("BeginPracticeButton", "Begin Practice Button", "Begin Practice")]
        [StringFieldDisplay("AssessmentText1", "Assessment Text 1", "Now the test begins.")]
        [StringFieldDisplay("AssessmentText2", "Assessment Text 2", "There are {N} problems and {T} minutes.")]
        [StringFieldDisplay("AssessmentText3", "Assessment Text 3", "The timer shows the time left.")]
        [StringFieldDisplay("AssessmentText4", "Assessment Text 4", "Answer as many as you can.")]
        [StringFieldDisplay("AssessmentText5", "Assessment Text 5", "Use Next and Previous to move between problems.")]
        [StringFieldDisplay("AssessmentText6", "Assessment Text 6", "The test ends after the last problem or when time is up.")]
        [StringFieldDisplay("BlockModeText1", "Block Mode Text 1", "There are {B} blocks of problems ({N} problems).")]
        [StringFieldDisplay("BlockModeTimeSame", "Block Mode Time Same", "Each block has {T} minutes.")]
        [StringFieldDisplay("BlockModeTimeRange", "Block Mode Time Range", "Each block has {MIN} to {MAX} minutes.")]
        [StringFieldDisplay("BlockModeTimerText", "Block Mode Timer Text", "The timer shows the time left in the block.")]
        [StringFieldDisplay("BlockModeNavigationText", "Block Mode Navigation Text", "Use Next and Previous to move within a block.")]
        [StringFieldDisplay("BlockModeSubmitText", "Block Mode Submit Text", "A block ends after its last problem or when its time is up.")]
        [StringFieldDisplay("BeginTestButton", "Begin Test Button", "Begin Test")]
        [StringFieldDisplay("FinishedTitle", "Finished Title", "Finished")]
        [StringFieldDisplay("FinishedText", "Finished Text", "You have finished the {S}.")]
        [StringFieldDisplay("StatsHits", "Stats Hits", "Correct")]
        [StringFieldDisplay("StatsMisses", "Stats Misses", "Incorrect")]
        [StringFieldDisplay("StatsNoResponse", "Stats No Response", "No Response")]
        [StringFieldDisplay("ContinueButton", "Continue Button", "Continue")]
        public class ConfigurationOptions : CommonPropertyGroup, IBatteryStageConfiguration
        {
            public string BatteryStageName => "Matrix Reasoning";

            [DisplayInputField("EstimatedTime")] public string EstimatedTime { get; set; }
            [DisplayInputField("BeginButton")] public string BeginButton { get; set; }
            [DisplayInputField("NextButton")] public string NextButton { get; set; }
            [DisplayInputField("InstructionsTitle")] public string InstructionsTitle { get; set; }
            [DisplayInputField("InstructionsLine1")] public string InstructionsLine1 { get; set; }
            [DisplayInputField("InstructionsLine2")] public string InstructionsLine2 { get; set; }
            [DisplayInputField("InstructionsLine3")] public string InstructionsLine3 { get; set; }
            [DisplayInputField("PracticeText1")] public string PracticeText1 { get; set; }
            [DisplayInputField("PracticeText2")] public string PracticeText2 { get; set; }
            [DisplayInputField("PracticeText3")] public string PracticeText3 { get; set; }
            [DisplayInputField("PracticeText4")] public string PracticeText4 { get; set; }
            [DisplayInputField("PracticeText5")] public string PracticeText5 { get; set; }
            [DisplayInputField("BeginPracticeButton")] public string BeginPracticeButton { get; set; }
            [DisplayInputField("AssessmentText1")] public string AssessmentText1 { get; set; }
            [DisplayInputField("AssessmentText2")] public string AssessmentText2 { get; set; }
            [DisplayInputField("AssessmentText3")] public string AssessmentText3 { get; set; }
            [DisplayInputField("AssessmentText4")] public string AssessmentText4 { get; set; }
            [DisplayInputField("AssessmentText5")] public string AssessmentText5 { get; set; }
            [DisplayInputField("AssessmentText6")] public string AssessmentText6 { get; set; }
            [DisplayInputField("BlockModeText1")] public string BlockModeText1 { get; set; }
            [DisplayInputField("BlockModeTimeSame")] public string BlockModeTimeSame { get; set; }
            [DisplayInputField("BlockModeTimeRange")] public string BlockModeTimeRange { get; set; }
            [DisplayInputField("BlockModeTimerText")] public string BlockModeTimerText { get; set; }
            [DisplayInputField("BlockModeNavigationText")] public string BlockModeNavigationText { get; set; }
            [DisplayInputField("BlockModeSubmitText")] public string BlockModeSubmitText { get; set; }
            [DisplayInputField("BeginTestButton")] public string BeginTestButton { get; set; }
            [DisplayInputField("FinishedTitle")] public string FinishedTitle { get; set; }
            [DisplayInputField("FinishedText")] public string FinishedText { get; set; }
            [DisplayInputField("StatsHits")] public string StatsHits { get; set; }
            [DisplayInputField("StatsMisses")] public string StatsMisses { get; set; }
            [DisplayInputField("StatsNoResponse")] public string StatsNoResponse { get; set; }
            [DisplayInputField("ContinueButton")] public string ContinueButton { get; set; }
        }
    }
}
