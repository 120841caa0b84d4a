/*
 * Runs a Corsi span memory assessment inside a Unity panel. PrepareAssessment reads the stage info
 * and the chosen length algorithm, builds the sequence bags and a state machine, and Update then
 * drives that machine once per frame. States go Entry, Init and Explanation, then loop through
 * ITI, PreCue and Cue (with an optional Distractor), then Selection or the two split selections,
 * and back to ITI until End. Button listeners only set flags such as submitClicked, which the
 * state Update methods read and clear. Each trial result goes into lastResponsesCorrect, which the
 * practice, lives, standard or custom-length rules read during ITI to choose the next sequence
 * length or stage.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.CorsiBlocks;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.StateMachine;
using LightJson;
using RALNOFEN.MonoBehaviors;
using RALNOFEN.UI.Panels;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Users;
using static RALNOFEN.Utility.ExtensionMethods;
using RALNOFEN.Utility;
using RALNOFEN.Audio;
using RALNOFEN.DataStructures.Generic;
using Math = System.Math;
using RALNOFEN.Mathematics;
using CorrectnessChecker = EFMatCorsi.EFMatCorsiCorrectnessChecker;

namespace Cognitive.CorsiBlocks
{
    /// <summary>
    /// A ModePanel whose work happens through the state machine built in PrepareAssessment.
    /// FocusLost nulls that machine and both logs, so Update does nothing until PrepareAssessment
    /// runs again.
    /// </summary>
    public class NeoCorsiBlocksEngine : ModePanel
    {

        #region Fields

        /// <summary>
        /// Returns the options fetched by ApplyConfiguration. It stays null until PrepareAssessment
        /// has run.
        /// </summary>
        public NeoCorsiBlocksEngine.ConfigurationOptions Configuration { get => configuration; }
        //------------------------------------------------------------------------------------------
        //  PROPERTIES
        //------------------------------------------------------------------------------------------

        #region Shortcut Properties

        public float CueDisplayTime => goUpAnimation.length + goDownAnimation.length + WAIT_ABOVE_TIME;

        #endregion

        /// <summary>
        /// itiPanel is reused as the backdrop for the ITI, for practice feedback and for the red
        /// distractor background (see ShowDistractor and ShowFeedBack).
        /// </summary>
        [Header("Panels")]
        [SerializeField]
        private GameObject statsPanel, feedbackRoot, itiPanel, distractorPanel;
        /// <summary>
        /// Only one bone and one banana are visible per distractor. DistractorEnter picks the side
        /// from boneOnLeftBag, and ResetDistractorTask hides both bones afterwards.
        /// </summary>
        [Header("Distractor Panel")]
        [SerializeField]
        private DragToDropSpot distractorLeftDogBone, distractorLeftBanana, distractorRightDogBone, distractorRightBanana;
        /// <summary>
        /// The animal dragged during the distractor. DistractorEnter sets its IsDog flag and sprite
        /// each time, and PrepareAssessment sets its drag flag from the stage info.
        /// </summary>
        [SerializeField]
        private DraggableStimulus distractorStimulus;
        /// <summary>
        /// Shows the floored distractor accuracy for the current stage. It is white at or above
        /// distractorCorrectThreshold and red below it.
        /// </summary>
        [SerializeField]
        private Text distractorPercentCorrectDisplay;
        [Header("Stim Panel")]
        [SerializeField]
        private Text practiceIndicatorText = default;
        /// <summary>
        /// Only one of these images is shown after a practice trial, chosen by the latest entry in
        /// lastResponsesCorrect.
        /// </summary>
        [Header("Feedback Panel")]
        [SerializeField]
        private Image positiveFeedback = default, negativeFeedback = default;
        /// <summary>
        /// ExplanationEnter (through ShowStatsPanel) and EndEnter both write their title and body
        /// text into these fields.
        /// </summary>
        [Header("Stats Panel")]
        [SerializeField]
        private Text stimTextTitle = default, statsTitle = default, statsTextField = default;
        /// <summary>
        /// These images are set white with an animal sprite during the split selections, and
        /// SplitSelection2Exit clears them again.
        /// </summary>
        [Header("Split Task")]
        [SerializeField]
        private Image leftTitleImage = default, rightTitleImage = default;
        /// <summary>
        /// Shown in the split title images so the player knows which animal group the current split
        /// phase asks for.
        /// </summary>
        [Header("Small Stimulus Sprites")]
        [SerializeField]
        private Sprite smallDogSprite = default, smallGopherSprite = default, smallMonkeySprite = default;
        /// <summary>
        /// Sprites given to distractorStimulus: the dog when the bag draws true, the monkey
        /// otherwise.
        /// </summary>
        [Header("Big Stimulus Sprites")]
        [SerializeField]
        private Sprite dogSprite = default, monkeySprite = default;
        /// <summary>
        /// Besides submitting, this button shows Watch, Your Turn, Done, Drag, Ready or the
        /// split-select text depending on the state. WaitForReadyToContinue also uses it as the
        /// Ready control.
        /// </summary>
        [Header("Buttons")]
        [SerializeField]
        private Button submitButton = default;
        [SerializeField]
        private Button clearButton = default, playButton = default, menuButton = default;
        /// <summary>
        /// Each object must contain a Button and a CorsiButtonController among its children. Its
        /// array index is the button ID that sequences refer to, so index 11 (label 'C' in the
        /// default sequences) must exist.
        /// </summary>
        [SerializeField]
        private GameObject[] corsiButtonObjects = default;
        [Header("Animations")]
        [SerializeField]
        private AnimationClip goUpAnimation = default;
        [SerializeField]
        private AnimationClip goDownAnimation = default;
        #region Private Properties

        /// <summary>
        /// Set from the stage info. It selects the button visuals in SetStimuli, and whether
        /// buttons go up and down or stay as blocks.
        /// </summary>
        private CorsiStimulusType currentStimulusType = default;
        private CorsiMode currentMode = default;
        /// <summary>
        /// SimpleCorsi shows cues back to back. ComplexCorsi inserts a Distractor after each cue.
        /// SequencingCorsi replaces Selection with the two split selections.
        /// </summary>
        private CorsiTask corsiTask;

        /// <summary>
        /// True only when the stage info supplies the lives algorithm. When false, isCustomTrial
        /// picks between the custom-length rules and the standard rules.
        /// </summary>
        private bool livesAlgorithmEnabled = true;
        /// <summary>
        /// Changed only by InitEnter and NextStage. The practice stages skip logging and
        /// statistics.
        /// </summary>
        private CorsiStage stage = CorsiStage.ForwardPractice;
        /// <summary>
        /// remedial asks ExplanationEnter to show the practice-again text. remedialDone limits this
        /// to one repeat per Init.
        /// </summary>
        private bool remedial = false;
        private bool remedialDone = false;
        /// <summary>
        /// Set true by ClearInputForNewSequence and ResetStageValues. PreCueEnter rebuilds
        /// currentSequence and the animal layout only while it is true, then clears it.
        /// </summary>
        private bool isFirstDemoOfSequence = false;
        /// <summary>
        /// Keeps the first ITI after an explanation from showing practice feedback for a trial that
        /// was never played.
        /// </summary>
        private bool startOfStage = true;

        /// <summary>
        /// Both are created in PrepareAssessment and nulled in FocusLost. They are written only
        /// outside the practice stages.
        /// </summary>
        private GeneralPartLog trialLog = null, actionLog = null;

        //table number of variables
        private int totalImperfectSequence;
        /// <summary>
        /// Running totals, across the whole assessment, of the checker's correct-spot and
        /// wrong-spot counts. They are reported by the battery log and by NotifyStats.
        /// </summary>
        private int numCorrectResponsesInCorrectSpot;
        private int numCorrectResponsesInWrongSpot;
        /// <summary>
        /// Set by SelectionEnter and SplitSelection1Enter, and logged with each non-practice trial.
        /// </summary>
        private double responseStartTime;

        /// <summary>
        /// Written by DistractorCorrectness and read in ResetDistractorTask. It is never reset, so
        /// a distractor with no drag reuses the previous value.
        /// </summary>
        private bool lastDistractorCorrect;
        /// <summary>
        /// FocusAcquired and FocusLost set these to -1. LongestLengthTracker raises them only in
        /// the forward and reverse sequence stages.
        /// </summary>
        private int longestForwardSequenceLength = 2;
        private int longestReverseSequenceLength = 2;
        /// <summary>
        /// hits, misses and noResponse cover the whole assessment and feed the end screen. The
        /// trial-prefixed counters are zeroed after each stage's battery log entry.
        /// </summary>
        private int hits;
        private int misses;
        private int trialHits;
        private int trialMisses;
        private int trialNoResponse;
        private int noResponse;
        /// <summary>
        /// Length of the most recent correct non-practice sequence. The end screen shows it as the
        /// span level.
        /// </summary>
        private int lastCorrectSequenceLength;
        /// <summary>
        /// Counts Clear presses for the current sequence. It is logged as clear_count and reset by
        /// ClearInputForNewSequence and InitEnter.
        /// </summary>
        private int clearCount;
        /// <summary>
        /// Reset per stage by ResetStageValues. Practice ends when it equals sequenceList.Count,
        /// and the custom-length algorithm ends when it reaches customTrialLength.Count.
        /// </summary>
        private int trialNumber;
        /// <summary>
        /// Assessment-wide distractor tallies. The stage-prefixed copies below are zeroed by
        /// ResetStageValues and drive the on-screen percentage.
        /// </summary>
        private int distractorHits;
        private int distractorMiss;
        private int distractorNoResponse;
        private double assessmentStartTime;
        private double trialStartTime;
        /// <summary>
        /// Set by Update on each left mouse press. LogAction subtracts it from the log time to give
        /// dwell_time.
        /// </summary>
        private double buttonDownTime;

        /// <summary>
        /// Set by button listeners registered in Awake. Each is cleared by the state method that
        /// acts on it, so one press is handled once.
        /// </summary>
        private bool submitClicked;
        private bool clearClicked;
        private bool playClicked;

        /// <summary>
        /// Filled in Awake in the same order as corsiButtonObjects, so an index refers to the same
        /// block in both arrays.
        /// </summary>
        private Button[] corsiButtons;
        private CorsiButtonController[] corsiButtonControllers;

        /// <summary>
        /// Decides which animal SingleDogAndMonkeyOrGopherStimulusChooser shows next. The chooser
        /// flips it after every cue, so the cued animals alternate.
        /// </summary>
        private bool lastStimWasDog = false;
        /// <summary>
        /// Field counters raised by the chooser and the fill-in randomizer. The fill-in stops
        /// adding an animal once its counter reaches eachAnimalMax.
        /// </summary>
        private int dogCount;
        private int secondAnimalCount;
        /// <summary>
        /// Cap on how many of each animal the randomizers place before they switch to the other
        /// animal.
        /// </summary>
        private const int eachAnimalMax = 6;

        // previous runtime parameters
        private int maxTrialsPerSequenceLength = 2;
        /// <summary>
        /// Bounds for the lives and standard algorithms. PrepareAssessment orders them with Min and
        /// Max, and for custom trials they become 0 and the last list index.
        /// </summary>
        private int minSequenceLength = 2;
        private int maxSequenceLength = 10;
        /// <summary>
        /// In the standard algorithm, lengths below this always move up after the last trial at a
        /// length. At or above it, two misses end the stage.
        /// </summary>
        private int automaticAdvanceSequenceLengthThreshold = 5;

        /// <summary>
        /// Counts wrong practice trials only. PracticeStageAdvance repeats the practice once if it
        /// is above zero.
        /// </summary>
        private int trialErrors;
        /// <summary>
        /// Position in currentSequence being cued. Cueing moves on to selection once displayIndex +
        /// 1 reaches the sequence length.
        /// </summary>
        private int displayIndex;
        /// <summary>
        /// Trials done at the current length. It also indexes sequenceList in PreCueEnter, so it
        /// must stay below the list size while a trial is built.
        /// </summary>
        private int numTrialsAtSequenceCount;

        // variables changed during stage
        private int sequenceLength = 2, prevSequenceLength = 2;

        // lives algorithm stuff
        private int lives = 2, lifeMaximum = 2;
        /// <summary>
        /// Set only in EndEnter. After that, the menu button advances the battery instead of
        /// offering to quit.
        /// </summary>
        private bool taskFinished = false;

        /// <summary>
        /// When true, sequenceLength is an index into customTrialLength rather than a block count.
        /// </summary>
        private bool isCustomTrial = false;

        /// <summary>
        /// Copied from the stage info. DragEnabled reads the stage info directly rather than this
        /// field.
        /// </summary>
        private bool enableDrag = true;

        // distractor correct threshold
        private const int distractorCorrectThreshold = 85;
        /// <summary>
        /// Stage distractor tallies. Their sum is the denominator in
        /// CalculateDistractorPercentCorrect.
        /// </summary>
        private int stageDistractorHits;
        private int stageDistractorMiss;
        private int stageDistractorNoResponse;

        #endregion

        #region Script Private Properties

        /// <summary>
        /// Fetched in ApplyConfiguration and read for every user-visible string.
        /// </summary>
        private ConfigurationOptions configuration;
        /// <summary>
        /// Kept so later states can read flags such as EnableTutorial and ShowScore, and call
        /// NotifyStats at the end.
        /// </summary>
        private Stimuli.CorsiBlocksStageInfo corsiBlocksStageInfo;

        #endregion

        #region Distractor Mechanism Properties

        /// <summary>
        /// Each bag holds three true and three false values. Awake turns on AutoRefill, and
        /// InitEnter resets both for ComplexCorsi, so the dog/monkey and left/right choices are
        /// drawn from balanced sets.
        /// </summary>
        private readonly DepletableBag<bool> isDogDistractorStimBag = new DepletableBag<bool>() { true, true, true, false, false, false };
        private readonly DepletableBag<bool> boneOnLeftBag = new DepletableBag<bool>() { true, true, true, false, false, false };

        #endregion

        #region Animation Timings

        /// <summary>
        /// Time a stimulus stays raised. It is part of CueDisplayTime.
        /// </summary>
        private const float WAIT_ABOVE_TIME = 1.0f;
        private const float ITI_DELAY = 1.0f;
        /// <summary>
        /// Response window in seconds. It is restarted on every block tap and Clear press, and
        /// ComplexCorsi and SequencingCorsi also use it as the instruction wait.
        /// </summary>
        private const float SELECTION_TIME = 10.0f;
        private const float BETWEEN_CUE_DELAY = 0.5f;
        /// <summary>
        /// Seconds allowed for a drag before DistractorUpdate counts the distractor as unanswered.
        /// </summary>
        private const float DISTRACTOR_TIME_LIMIT = 5f;
        // Explanation Times
        private const float DEFAULT_INSTRUCTIONS_TIME = 5.0f;
        private const float LONG_INSTRUCTIONS_BONUS_TIME = 5.0f;

        /// <summary>
        /// Set per task in InitEnter. ExplanationEnter and ExplanationUpdate use it for the
        /// deadline and the play-button fade.
        /// </summary>
        private float instructionsTimeLimit = DEFAULT_INSTRUCTIONS_TIME;


        #endregion

        #region StateMachine Properties

        /// <summary>
        /// ClearInput compares CurrentState.Name with the split names, so these strings must stay
        /// distinct and match the states built in ConstructStateMachine.
        /// </summary>
        private const string ENTRY_STATE_NAME = "Entry";
        private const string INIT_STATE_NAME = "Init";
        private const string EXPLANATION_STATE_NAME = "Explanation";
        private const string ITI_STATE_NAME = "ITI";
        private const string PRE_CUE_STATE_NAME = "PreCue";
        private const string CUE_STATE_NAME = "Cue";
        private const string DISTRACTOR_STATE_NAME = "Distractor";
        private const string SELECTION_STATE_NAME = "Selection";
        private const string FIRST_SPLIT_SELECTION_STATE_NAME = "Split Selection 1";
        private const string SECOND_SPLIT_SELECTION_STATE_NAME = "Split Selection 2";
        private const string WAIT_FOR_READY_TO_CONTINUE_STATE_NAME = "Wait For Ready To Continue";
        private const string END_STATE_NAME = "End";

        /// <summary>
        /// Values substituted into configuration templates such as {NAME}, {ACTION}, {ORDER} and
        /// {ANIMAL}. SetStimuli, InitEnter and ExplanationEnter fill them.
        /// </summary>
        private string stimulusName, stimulusAction, forwardOrReverse, stimulusOrder, secondAnimalsName, corsiTaskName;

        /// <summary>
        /// Single deadline, in Time.time seconds, shared by every timed state. Each Enter method
        /// overwrites it, so only the current state's timer is live.
        /// </summary>
        private float endTime;

        #endregion

        #region Explanation State Properties

        /// <summary>
        /// Fully transparent white. ExplanationUpdate lerps the play text from this colour to
        /// opaque white.
        /// </summary>
        private static readonly Color buttonFadeInStart = new Color(1, 1, 1, 0);

        /// <summary>
        /// Cached in Awake from the first Text under each button.
        /// </summary>
        private Text playButtonText, submitButtonText, clearButtonText, menuButtonText;

        #endregion

        #region List and Sequence Fields

        /// <summary>
        /// Indexed by sequence length: bag n holds sequences of n labels. Entries 0 and 1 are null,
        /// so GenerateSequence must never ask for a length below 2.
        /// </summary>
        private DepletableBag<string>[] allSequences;

        /// <summary>
        /// Built once per instance and shared by every stage that picks the default sequences.
        /// </summary>
        private readonly DepletableBag<string>[] defaultSequences = ConstructDefaultSequences();
        /// <summary>
        /// Button indices of the sequence being cued and checked. It is emptied by
        /// ClearInputForNewSequence and refilled in PreCueEnter.
        /// </summary>
        private readonly List<int> currentSequence = new List<int>();
        /// <summary>
        /// Sequence strings for the current length, one per trial. There are
        /// maxTrialsPerSequenceLength of them, or two during practice.
        /// </summary>
        private readonly List<string> sequenceList = new List<string>();

        /// <summary>
        /// A copy of the custom lengths. An element is used as the bag index for each successive
        /// custom trial.
        /// </summary>
        private readonly List<int> customTrialLength = new List<int>();

        /// <summary>
        /// Turns a sequence label into a button index: '1' to '9' give 0 to 8, and 'A', 'B', 'C'
        /// give 9, 10, 11. For example, "A24" becomes [9, 1, 3].
        /// </summary>
        private static readonly Dictionary<char, int> labelToIndexMap = new Dictionary<char, int>
        {
            {'1',0},
            {'2',1},
            {'3',2},
            {'4',3},
            {'5',4},
            {'6',5},
            {'7',6},
            {'8',7},
            {'9',8},
            {'A',9},
            {'B',10},
            {'C',11}
        };

        /// <summary>
        /// Inverse of labelToIndexMap. It is used to write target and response sequences into the
        /// trial log as label strings.
        /// </summary>
        private static readonly Dictionary<int, char> indexToLabelMap = new Dictionary<int, char>
        {
            {0,'1'},
            {1,'2'},
            {2,'3'},
            {3,'4'},
            {4,'5'},
            {5,'6'},
            {6,'7'},
            {7,'8'},
            {8,'9'},
            {9,'A'},
            {10,'B'},
            {11,'C'}
        };

        /// <summary>
        /// Every block tap of the current trial in order. During split selection it holds both
        /// phases, with the second phase after lastFirstAnimalIndex.
        /// </summary>
        private readonly List<int> input = new List<int>();
        /// <summary>
        /// Filled from input when each split phase ends: firstAnimalInput from phase one,
        /// secondAnimalInput from phase two. CheckInputCorrectness compares them with the matching
        /// animal positions.
        /// </summary>
        private readonly List<int> secondAnimalInput = new List<int>();
        private readonly List<int> firstAnimalInput = new List<int>();

        /// <summary>
        /// Trial results in order. The code reads Head as the latest result and index 1 as the one
        /// before. ExplanationEnter replaces it with one sized to the practice list.
        /// </summary>
        private RingBuffer<bool> lastResponsesCorrect = new RingBuffer<bool>(2); // should remain consistent

        /// <summary>
        /// Number shown on a tapped block in SequencingCorsi. It restarts at 1 for each split
        /// phase, on Clear and after a submit.
        /// </summary>
        private int inputCounter = 1;
        /// <summary>
        /// Index in input of the last phase-one tap, or -1 if there was none. Phase-two data starts
        /// right after it.
        /// </summary>
        private int lastFirstAnimalIndex;

        #endregion

        #region State Machine

        /// <summary>
        /// Null until PrepareAssessment and again after FocusLost. Update guards against that.
        /// </summary>
        private StateMachine<CorsiStateBool, CorsiStateTrigger> corsiStateMachine = null;

        #endregion

        #region Miscellaneous

        /// <summary>
        /// Shared source for the coin flips that lay out animals and pick the first cued animal.
        /// </summary>
        private readonly System.Random rand = new System.Random();
        /// <summary>
        /// Runtime context of the battery. It is serialized into logs and receives the script
        /// outputs at End.
        /// </summary>
        private GlobalRuntimeContext scriptContext = null;

        #endregion

        #endregion //Fields

        //------------------------------------------------------------------------------------------
        //  Inspector Functions
        //------------------------------------------------------------------------------------------

        private void Awake()
        {
            //set button functions
            corsiButtons = new Button[corsiButtonObjects.Length];
            // Both arrays match corsiButtonObjects index for index. A missing child component
            // leaves a null that fails later when the button is used.
            corsiButtonControllers = new CorsiButtonController[corsiButtonObjects.Length];
            for (int i = 0; i < corsiButtonObjects.Length; i++)
            {
                // GetComponentInChildren also searches the object itself and returns the first
                // match, so each object should hold one Button and one controller.
                corsiButtons[i] = corsiButtonObjects[i].GetComponentInChildren<Button>();
                corsiButtonControllers[i] = corsiButtonObjects[i].GetComponentInChildren<CorsiButtonController>();
            }

            // These Text references are later rewritten per state, such as Loading, Ready, Watch
            // and the split labels.
            playButtonText = playButton.GetComponentInChildren<Text>();
            submitButtonText = submitButton.GetComponentInChildren<Text>();
            clearButtonText = clearButton.GetComponentInChildren<Text>();
            menuButtonText = menuButton.GetComponentInChildren<Text>();

            // Play Button
            playButton.onClick.AddListener(() =>
            {
                // The listener only raises the flag. EntryUpdate or ExplanationUpdate consumes it
                // on the next frame so the transition happens inside the state machine's update.
                playClicked = true;
            });

            submitButton.onClick.AddListener(() =>
            {
                submitClicked = true;
            });

            clearButton.onClick.AddListener(() =>
            {
                clearClicked = true;
            });

            // MenuClick either advances the battery or asks to quit, depending on taskFinished.
            menuButton.onClick.AddListener(MenuClick);

            for (int i = 0; i < corsiButtons.Length; i++)
            {
                // A copy per iteration, because the lambdas would otherwise all share the same
                // loop variable and report its final value.
                int buttonID = i;
                corsiButtons[i].onClick.AddListener(() =>
                {
                    CorsiButtonClick(buttonID);
                });

                //Set IDs of each corsiButton
                corsiButtonControllers[i].SetButtonID(buttonID);
            }

            // since this is called once at beginning of battery and only once per battery
            isDogDistractorStimBag.AutoRefill = true;
            // Refilling keeps PopNext supplying values however many distractors a battery needs.
            boneOnLeftBag.AutoRefill = true;
        }

        private void Update()
        {
            // Recorded before the state machine runs, so a tap handled in this frame already has
            // its press time for dwell_time.
            if (Input.GetMouseButtonDown(0))
                buttonDownTime = Epoch.Time;

            // Null before PrepareAssessment or after FocusLost, when the panel stays idle.
            corsiStateMachine?.Update();
        }

        //------------------------------------------------------------------------------------------
        //  Utility Functions
        //------------------------------------------------------------------------------------------

        public override void FocusAcquired()
        {
            // InitEnter overwrites this again, so the battery log uses the time the state machine
            // initialised.
            assessmentStartTime = Epoch.Time;
            // -1 marks "no length reached". LongestLengthTracker raises it only once a sequence
            // stage advances.
            longestForwardSequenceLength = -1;
            longestReverseSequenceLength = -1;
            taskFinished = false;
        }

        public override void FocusLost()
        {
            // Dropping the machine and logs stops all updates. A new run needs PrepareAssessment
            // to rebuild them.
            trialLog = null;
            actionLog = null;

            corsiStateMachine = null;
            scriptContext = null;

            longestForwardSequenceLength = -1;
            longestReverseSequenceLength = -1;
        }

        /// <summary>
        /// Order matters here. Configuration is fetched first because later steps read its strings,
        /// the algorithm and sequence bags must be set before the machine starts, and the machine
        /// is built last so its Entry state sees a finished setup.
        /// </summary>
        public void PrepareAssessment(Stimuli.CorsiBlocksStageInfo corsiBlocksStageInfo, GlobalRuntimeContext runtimeContext)
        {
            int index;
            scriptContext = runtimeContext;
            this.corsiBlocksStageInfo = corsiBlocksStageInfo;
            ApplyConfiguration();

            // apply script outpus to runtime variables
            corsiBlocksStageInfo.InitializeParameters(scriptContext);

            // corsi mode variables
            currentMode = corsiBlocksStageInfo.CorsiMode;
            currentStimulusType = corsiBlocksStageInfo.CorsiStimulusType;
            corsiTask = corsiBlocksStageInfo.CorsiTask;
            enableDrag = corsiBlocksStageInfo.EnableDrag;
            distractorStimulus.SetDragBool(corsiBlocksStageInfo.EnableDrag);
            corsiBlocksStageInfo.CurrentValuesValid();

            // obtaining algorithm parameters
            if (corsiBlocksStageInfo.Algorithm is Stimuli.CorsiBlocksLivesAlgorithm lives)
            {
                // lives algorithm initialization

                livesAlgorithmEnabled = true;
                // Lives mode resets the lives to the configured maximum for every stage.
                isCustomTrial = false;
                lifeMaximum = lives.MaxLives;
                this.lives = lifeMaximum;

                maxTrialsPerSequenceLength = lives.MaxTrialsPerSequenceLength;
                // Min and Max put the bounds in order whichever way they were entered. For
                // example, min 7 and max 3 become 3 to 7.
                minSequenceLength = Math.Min(lives.MinSequenceLength, lives.MaxSequenceLength);
                maxSequenceLength = Math.Max(lives.MinSequenceLength, lives.MaxSequenceLength); // correct ordering
            }
            else if (corsiBlocksStageInfo.Algorithm is Stimuli.CorsiBlocksStandardAlgorithm standard)
            {
                // standard algorithm initialization

                livesAlgorithmEnabled = false;
                isCustomTrial = false;
                // The standard algorithm uses this threshold in SequenceLengthHandler and
                // SequenceStateAdvancer to decide whether missing two trials ends the stage.
                automaticAdvanceSequenceLengthThreshold = standard.SequenceLengthThreshold;

                maxTrialsPerSequenceLength = standard.MaxTrialsPerSequenceLength;
                minSequenceLength = Math.Min(standard.MinSequenceLength, standard.MaxSequenceLength);
                maxSequenceLength = Math.Max(standard.MinSequenceLength, standard.MaxSequenceLength); // correct ordering
            }
            else if (corsiBlocksStageInfo.Algorithm is Stimuli.CorsiBlocksCustomTrialLength custom)
            {
                // custom trial length algorithm initialization

                livesAlgorithmEnabled = false;
                isCustomTrial = true;

                // A custom run plays one trial per entry, so each length index gets exactly one
                // sequence.
                maxTrialsPerSequenceLength = 1;

                sequenceList.Clear();
                customTrialLength.Clear();

                // isCustomTrial is already true here, so ResetStageValues starts sequenceLength at
                // index 0.
                ResetStageValues();
                ClearInputForNewSequence();

                // copy rather than reference to retain values if values change at runtime
                List<int> customTrialLengthsOriginal = custom.GetCustomLengthTrialList();
                for (index = 0; index < customTrialLengthsOriginal.Count; index++)
                {
                    // Copying element by element keeps customTrialLength separate from whatever
                    // list GetCustomLengthTrialList returned.
                    customTrialLength.Add(customTrialLengthsOriginal[index]);
                }

                // For custom runs the bounds are list indices. A list of four lengths gives 0 to
                // 3.
                minSequenceLength = 0;
                maxSequenceLength = customTrialLengthsOriginal.Count - 1; // -1 because advancing from sequence 0 to 1 marks the apparent end of the custom trial length test
            }
            else
            {
                // An unknown type only logs an error. The algorithm fields keep their earlier
                // values.
                Debug.LogError($"Unknown algorithm type: {corsiBlocksStageInfo.Algorithm.GetType().Name}");
            }

            // obtaining sequences
            if (corsiBlocksStageInfo.Sequence is Stimuli.CorsiBlocksDefaultSequences)
            {
                // Assigns the shared default bags. InitEnter resets these bags on every run.
                allSequences = defaultSequences;
            }
            else if (corsiBlocksStageInfo.Sequence is Stimuli.CorsiBlocksCustomSequences customSequencesSupplier)
            {
                // Custom strings are bucketed by length. Any bucket left empty is then replaced
                // with the default bag of that length.
                allSequences = ConstructCustomSequences(customSequencesSupplier.GetCustomSequencesList());
                // Both arrays have 11 entries, so every index is checked. The null entries 0 and 1
                // are replaced by the defaults' nulls.
                int shorterArrayLength = Math.Min(allSequences.Length, defaultSequences.Length);

                // fill in unspecified sequences with default; types are guaranteed to be the same because they are arrays of references
                for (index = 0; index < shorterArrayLength; index++)
                {
                    if (allSequences[index] is null || allSequences[index].Count == 0)
                    {
                        allSequences[index] = defaultSequences[index];
                    }
                }
            }
            else 
            {
                Debug.LogError($"Unknown sequence type: {corsiBlocksStageInfo.Sequence.GetType().Name}");
            }

            // Separate trial and action logs, named after the task, each carrying the serialized
            // stage info and runtime context.
            trialLog = LogManager.CreateGeneralLog($"{corsiTask}Trial", corsiBlocksStageInfo.Serialize(), runtimeContext.Serialize());
            actionLog = LogManager.CreateGeneralLog($"{corsiTask}Action", corsiBlocksStageInfo.Serialize(), runtimeContext.Serialize());

            corsiStateMachine = ConstructStateMachine();
            // Starting the machine enters the Entry state, which immediately fires the Init
            // trigger.
            corsiStateMachine.Start();
        }


        private void MenuClick()
        {
            // if at the end then clicking menu button will advance battery
            if (taskFinished)
            {
                // At the end screen this button reads Continue, so a click moves the battery on
                // instead of asking to quit.
                BatteryManager.AdvanceBatteryStage();
            }
            else
            {
                // Only a Yes answer aborts the battery. No leaves the task running in its current
                // state.
                ModalDialog.ShowSimpleModal(
                    ModalDialog.Mode.AlwaysOnTop,
                    "Confirm Quit",
                    "Are you sure you want to quit the current battery?",
                    response =>
                    {
                        switch (response)
                        {
                            case ModalDialog.Response.Yes:
                                BatteryManager.AbortBattery(true);
                                break;
                            case ModalDialog.Response.No:
                                break;
                            default:
                                Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                                break;
                        }
                    }
                );
            }
        }

        /// <summary>
        /// Reads the stage info directly, so this throws if PrepareAssessment has not run.
        /// </summary>
        public bool DragEnabled() {
            return corsiBlocksStageInfo.EnableDrag;
        }

        /// <summary>
        /// Action codes used in this file are 1 for a block tap, 0 for Clear and 9 for a submit,
        /// with -1 when no button applies. dwell_time is the log time minus the last mouse-down
        /// time.
        /// </summary>
        private void LogAction(int action, int buttonPressed, bool timeOut)
        {
            var responseTime = Epoch.Time;
            actionLog.LogJsonObject(new JsonObject
            {
                { "task", corsiTask.ToString() },
                { "trial", trialNumber },
                { "action", action },
                { "button_pressed", buttonPressed },
                { "time_out", timeOut },
                { "dwell_time", responseTime - buttonDownTime },
                { "response_time", responseTime }
            });
        }


        // submit selection external check for first and second animal
        private void SubmitSelection(bool timeOut)
        {
            // Clears the flag first so the same press is not handled again on the next frame. It
            // also restarts the tap numbering.
            submitClicked = false;
            inputCounter = 1;

            string correctSequenceString = "";
            string selectedSequenceString = "";

            // check answer
            var (correct, correctlySelected, incorrectlySelected) = CheckInputCorrectness();

            //table variables are calculated
            if (stage != CorsiStage.ForwardPractice && stage != CorsiStage.ReversePractice)
            {
                // Statistics and logs are kept only outside the practice stages. Practice only
                // counts errors in the else branch.
                numCorrectResponsesInCorrectSpot += correctlySelected;
                numCorrectResponsesInWrongSpot += incorrectlySelected;

                // Counts trials whose correct-spot and wrong-spot tallies from the checker add up
                // to the sequence length.
                if (correctlySelected + incorrectlySelected == currentSequence.Count)
                {
                    totalImperfectSequence++;
                }

                // if no input was recorded, log no response
                if (input.Count == 0)
                {
                    // An empty input counts as a no-response. The correctness branch below still
                    // sorts it into misses or hits.
                    noResponse++;
                    trialNoResponse++;
                }
                else
                {
                    for (int ind = 0; ind < input.Count; ind++)
                    {
                        // Builds a label string such as "A24" from the button indices, for the
                        // trial log.
                        selectedSequenceString += indexToLabelMap[input[ind]].ToString();
                    }
                }

                // Logs the sequence as cued. In reverse stages the player's target is the reversed
                // order, which the checker handles.
                for (int ind = 0; ind < currentSequence.Count; ind++)
                {
                    correctSequenceString += indexToLabelMap[currentSequence[ind]].ToString();
                }

                if (!correct)
                {
                    misses++;
                    trialMisses++;
                }
                else
                {
                    hits++;
                    trialHits++;
                    // Only a correct trial updates the span shown at the end.
                    lastCorrectSequenceLength = currentSequence.Count;
                }

                var responseSubmitTime = Epoch.Time;

                // One record per non-practice trial. The timestamps come from Epoch.Time, not
                // Unity's frame time.
                trialLog.LogJsonObject(new JsonObject
                {
                    {"task", corsiTask.ToString() },
                    {"stage", stage.ToString() },
                    {"trial", trialNumber },
                    {"target_sequence", correctSequenceString },
                    {"response_sequence", selectedSequenceString },
                    {"perfect_answer", correct },
                    {"clear_count", clearCount },
                    {"presentation_time", trialStartTime },
                    {"response_start_time", responseStartTime },
                    {"response_submit_time", responseSubmitTime }
                });

                // The submit action is logged after the trial record and carries whether the
                // window had timed out.
                LogAction(9, -1, timeOut);
            }
            else if (!correct)
            {
                trialErrors++;
            }

            // Incremented in every stage. Practice and custom runs use it to decide when to stop.
            trialNumber++;
            numTrialsAtSequenceCount++;

            // The new result becomes Head, which ITIUpdate's algorithms read next.
            lastResponsesCorrect.Add(correct);

            // changing all corsi button images to anonymous to prevent answer giving due to size differences
            for (int a = 0; a < corsiButtonControllers.Length; a++)
            {
                // SequencingCorsi resets to the anonymous look, and animal stimuli are lowered, so
                // the next ITI shows no leftover selection.
                if (corsiTask == CorsiTask.SequencingCorsi)
                {
                    corsiButtonControllers[a].RevealAnonymous();
                }
                else if (currentStimulusType != CorsiStimulusType.Blocks)
                {
                    corsiButtonControllers[a].GoDown();
                }
            }

            // When EnableWaitForReadyToContinue is set, the player has to press Ready before the
            // ITI. Only the Selection state has a transition to that state.
            if (ShouldWaitForReadyToContinue())
            {
                WaitForReadyToContinue();
            }
            else
            {
                ITI();
            }
        }

        /// <summary>
        /// Called by each block's listener with its ID. The first tap makes Done available.
        /// </summary>
        private void CorsiButtonClick(int buttonID)
        {
            submitButtonText.text = configuration.DoneButton;
            submitButton.interactable = true;

            input.Add(buttonID);
            // Shows the tap count on the block. SequencingCorsi overwrites it with inputCounter,
            // which restarts for each split phase.
            corsiButtons[buttonID].GetComponentInChildren<Text>().text = input.Count.ToString();

            if (corsiTask == CorsiTask.SequencingCorsi)
            {
                corsiButtonControllers[buttonID].RevealAnonymous();
                corsiButtons[buttonID].GetComponentInChildren<Text>().text = inputCounter.ToString();
                inputCounter += 1;
            }
            else if (currentStimulusType != CorsiStimulusType.Blocks)
            {
                // Non-block stimuli are lowered when tapped, to show the choice.
                corsiButtonControllers[buttonID].GoDown();
            }

            //Stage 0 and 2 are practices
            if (stage != CorsiStage.ForwardPractice && stage != CorsiStage.ReversePractice)
            {
                // Taps are logged only outside the practice stages.
                LogAction(1, buttonID, false);
            }

            // Every tap restarts the response window. Four taps each within ten seconds never time
            // out, however long the whole response takes.
            endTime = UnityEngine.Time.time + SELECTION_TIME;
        }

        /// <summary>
        /// Clears only the part of the input that belongs to the active phase, and restarts the
        /// response window.
        /// </summary>
        private void ClearInput()
        {
            clearClicked = false;
            endTime = UnityEngine.Time.time + SELECTION_TIME;

            // In the first split phase, or in any single-phase selection, all taps are dropped.
            if (corsiStateMachine.CurrentState.Name == FIRST_SPLIT_SELECTION_STATE_NAME)
            {
                firstAnimalInput.Clear();
                input.Clear();
            }
            else if (corsiStateMachine.CurrentState.Name == SECOND_SPLIT_SELECTION_STATE_NAME)
            {
                secondAnimalInput.Clear();
                // Keeps the first-phase taps and drops the rest. With lastFirstAnimalIndex 2 and 5
                // taps, RemoveRange(3, 2) leaves taps 0 to 2.
                input.RemoveRange(lastFirstAnimalIndex + 1, (input.Count - 1) - lastFirstAnimalIndex);
            }
            else
            {
                input.Clear();
            }

            inputCounter = 1;

            // Removes the tap numbers, then restores each stimulus to its unselected look.
            ClearStimuliNumbers();

            //change corsi button image back to up
            for (int a = 0; a < corsiButtonControllers.Length; a++)
            {
                if (corsiTask == CorsiTask.SequencingCorsi)
                {
                    corsiButtonControllers[a].MakeAnonymous();
                }
                else if (currentStimulusType != CorsiStimulusType.Blocks)
                {
                    corsiButtonControllers[a].GoUp();
                }
            }

            // Counted in every stage, though only non-practice trials log it.
            clearCount += 1;

            //Stage 0 and 2 are practices, do not log data
            if (stage != CorsiStage.ForwardPractice && stage != CorsiStage.ReversePractice)
            {
                LogAction(0, -1, false);
            }
        }

        /// <summary>
        /// Called when a selection state exits. It empties the current sequence, so PreCueEnter
        /// builds the next trial's sequence from sequenceList.
        /// </summary>
        private void ClearInputForNewSequence()
        {
            if (corsiTask == CorsiTask.SequencingCorsi)
            {
                firstAnimalInput.Clear();
                secondAnimalInput.Clear();
            }

            input.Clear();

            ClearStimuliNumbers();

            currentSequence.Clear();

            // Cueing restarts from the first position of the next sequence.
            displayIndex = 0;

            clearCount = 0;

            isFirstDemoOfSequence = true;
        }

        /// <summary>
        /// Moves to the next stage's explanation if PeekNextStage allows one, otherwise to End.
        /// </summary>
        private void NextStageOrEnd()
        {
            if (PeekNextStage())
            {
                NextStage();
                Explanation();
            }
            else
            {
                End();
            }
        }

        #region Sequence Methods

        /// <summary>
        /// Decides whether the current sequence stage is finished. If not, it replays through
        /// PreCue; if so, it writes the stage summary to the battery log and moves on.
        /// </summary>
        private void SequenceStateAdvancer()
        {
            bool advance = false;

            if (livesAlgorithmEnabled)
            {
                // lives algorithm
                if (lastResponsesCorrect.Count > 0)
                {
                    // Lives mode ends the stage when the lives run out, or when the length has
                    // passed the maximum and the latest trial was correct.
                    if (lives <= 0 || (sequenceLength > maxSequenceLength && lastResponsesCorrect.Head))
                    {
                        advance = true;
                    }
                }
            }
            else if (isCustomTrial)
            {
                // Custom mode ends once one trial per list entry has been played.
                if (lastResponsesCorrect.Count > 0 && trialNumber >= customTrialLength.Count)
                {
                    advance = true;
                }
            }
            else
            {
                // original algorithm
                if (lastResponsesCorrect.Count > 0)
                {
                    // Standard mode ends at the top length after its last trial there, if one of
                    // the last two trials was correct.
                    if (sequenceLength >= maxSequenceLength && numTrialsAtSequenceCount >= maxTrialsPerSequenceLength
                                                                  && (lastResponsesCorrect.Head || (lastResponsesCorrect.Count > 1 ? lastResponsesCorrect[1] : false)))
                    {
                        advance = true;
                    }
                    else if(sequenceLength >= automaticAdvanceSequenceLengthThreshold && numTrialsAtSequenceCount >= maxTrialsPerSequenceLength && !lastResponsesCorrect.Head
                                                                               && (lastResponsesCorrect.Count > 1 ? !lastResponsesCorrect[1] : true))
                    {
                        advance = true;
                    }
                }
            }

            // Not finished, so the next trial runs. The sequence for it has already been prepared
            // by SequenceLengthHandler.
            if (!advance)
            {
                // we can't advance, so replay the sequence
                PreCue();
            }
            else
            {
                //we can advance and should advance
                BatteryLog batteryLog = LogManager.GetBatteryLog();
                // Locals shadow the fields. stage is passed as a string key and
                // assessmentStartTime as the timestamp for the battery log entry.
                string stage = this.stage.ToString();
                double assessmentStartTime = this.assessmentStartTime;

                // The per-stage summary. Hits, misses and no-responses are the stage counters,
                // while the distractor and spot counts are totals so far in the assessment.
                batteryLog.LogJsonObject(stage, assessmentStartTime, new JsonObject
                {
                    { "Parameters", scriptContext.Serialize() },
                    { "TrialStartTime", trialStartTime },
                    { "EndTime", Epoch.Time },
                    { "Duration", Epoch.Time - trialStartTime },
                    { "TotalTrials", trialNumber },
                    { "StimulusType", stimulusName },
                    { "LongestForwardSequenceLength", longestForwardSequenceLength },
                    { "LongestReverseSequenceLength", longestReverseSequenceLength },
                    { "Hits", trialHits },
                    { "Misses", trialMisses },
                    { "NoResponse", trialNoResponse },
                    { "CorrectResponsesCorrectSpot", numCorrectResponsesInCorrectSpot },
                    { "CorrectResponsesWrongSpot", numCorrectResponsesInWrongSpot },
                    { "DistractorHits", distractorHits },
                    { "DistractorMisses", distractorMiss },
                    { "DistractorNoResponse", distractorNoResponse },
                    { "CorsiTask", corsiTask.ToString() }
                });

                // Zeroed so the next stage's summary starts fresh.
                trialHits = 0;
                trialMisses = 0;
                trialNoResponse = 0;

                // Lives are restored only after moving on, so the next stage starts with the full
                // count.
                NextStageOrEnd();

                //reset lives maximum
                lives = lifeMaximum;
            }
        }

        /// <summary>
        /// Loses one life only when at least two results are held and the two most recent are both
        /// wrong. For example, with 2 lives, two misses leave 1.
        /// </summary>
        private void LivesHandler()
        {
            if (lastResponsesCorrect.Count > 1 && livesAlgorithmEnabled && !lastResponsesCorrect.Head && (lastResponsesCorrect.Count > 1 ? !lastResponsesCorrect[1] : true))
            {
                lives -= 1;
            }
        }

        // runs stuff BEFORE SequenceStateAdvancer runs
        private void SequenceLengthHandler()
        {
            // Picks the length for the next trial and fills sequenceList. With no results yet, it
            // just generates the current length.
            if (lastResponsesCorrect.Count > 0)
            {
                if (livesAlgorithmEnabled)
                {
                    // In lives mode a correct trial always moves up one length.
                    if (lastResponsesCorrect.Head)
                        PrepareNextSequence();
                    else
                    {
                        // incorrect trial: if final trial and last or second to last correct, increase length
                        // otherwise, drop the length
                        if (numTrialsAtSequenceCount >= maxTrialsPerSequenceLength) 
                        {
                            // Head is false on this branch, so only the previous result can allow
                            // the move up after the last trial at a length.
                            if (lastResponsesCorrect.Head || (lastResponsesCorrect.Count > 1 ? lastResponsesCorrect[1] : false))
                            {
                                PrepareNextSequence();
                                return;
                            }
                        }

                        // Two misses in a row drop the length by two. For example, 5 drops to 3,
                        // and 3 drops to 1, which is raised back to 2 (custom indices are clamped
                        // at 0).
                        if (sequenceLength > minSequenceLength && lastResponsesCorrect.Count > 1 && !lastResponsesCorrect.Head && (lastResponsesCorrect.Count > 1 ? !lastResponsesCorrect[1] : true))
                        {
                            sequenceLength -= 2;

                            if (isCustomTrial)
                            {
                                if (sequenceLength < 0)
                                {
                                    sequenceLength = 0;
                                }
                            }
                            else
                            {
                                if (sequenceLength < 2)
                                {
                                    sequenceLength = 2;
                                }
                            }

                            GenerateSequence();
                            numTrialsAtSequenceCount = 0;
                        }
                        else
                        {
                            // A single miss keeps the length. After the drop check fails with two
                            // or more results, the trial count at this length restarts.
                            if (lastResponsesCorrect.Count >= 2)
                            {
                                GenerateSequence();
                                numTrialsAtSequenceCount = 0;
                            }
                            else
                            {
                                GenerateSequence();
                            }                            
                        }
                    }
                    
                }
                else
                {
                    // Standard mode changes length only after the last trial at a length.
                    // Otherwise sequenceList is left as it is and the next trial uses its next
                    // entry.
                    if (!isCustomTrial)
                    {
                        // sequence advance check
                        if (numTrialsAtSequenceCount >= maxTrialsPerSequenceLength) // if current input is final input
                        {
                            if (lastResponsesCorrect.Head || (lastResponsesCorrect.Count > 1 ? lastResponsesCorrect[1] : false))
                            {
                                // One of the last two trials was correct, so the next length is
                                // prepared.
                                PrepareNextSequence(); // we know that we had two trails and we did one right, so we can safely advance to next sequence length
                                return;
                            }

                            if (sequenceLength < automaticAdvanceSequenceLengthThreshold)
                            {
                                // Below the threshold the length rises even after two misses. For
                                // example, with threshold 5, length 4 still moves to 5.
                                PrepareNextSequence(); // below the threshold, always advance
                                return;
                            }
                        }
                    }
                    else
                    {
                        // Custom mode moves to the next list entry after every trial, whatever the
                        // result.
                        PrepareNextSequence();
                        return;
                    }
                }             
            }
            else
            {
                // The first trial of a stage has no result, so the starting length is generated as
                // is.
                GenerateSequence();
            }
        }

        /// <summary>
        /// Records the length just played as a candidate longest span, then moves up one length.
        /// </summary>
        private void PrepareNextSequence()
        {
            LongestLengthTracker();

            sequenceLength++;

            //check if sequence length exceeds threshold. If so, do not generate again
            if (sequenceLength <= maxSequenceLength)
            {
                // Past maxSequenceLength no list is built. SequenceStateAdvancer's top-length
                // checks then end the stage.
                GenerateSequence();
                numTrialsAtSequenceCount = 0;
            }
        }

        /// <summary>
        /// Only the two sequence stages update these. Practice lengths are never recorded.
        /// </summary>
        private void LongestLengthTracker()
        {
            if (stage == CorsiStage.ForwardSequence)
            {
                if (sequenceLength > longestForwardSequenceLength)
                {
                    longestForwardSequenceLength = sequenceLength;
                }
            }
            else
            {
                if (stage == CorsiStage.ReverseSequence)
                {
                    if (sequenceLength > longestReverseSequenceLength)
                    {
                        longestReverseSequenceLength = sequenceLength;
                    }
                }
            }
        }
        #endregion

        //based on the type of stimuli, instantiate the button and text accordingly
        private void SetStimuli()
        {
            // Makes the Button and its first child Image fully transparent, so only the animal
            // images of the controller show.
            void HideBlocks(Button corsiBlock)
            {
                //sets blocks color to clear
                ColorBlock cb = corsiBlock.colors;
                cb.normalColor = Color.clear;
                cb.highlightedColor = Color.clear;
                cb.pressedColor = Color.clear;
                cb.disabledColor = Color.clear;
                cb.selectedColor = Color.clear;
                corsiBlock.colors = cb;
                corsiBlock.GetComponentInChildren<Image>().color = Color.clear;
            }

            // Sets the display names and the controller visuals for the chosen stimulus type.
            // Unknown types log a message and change nothing.
            switch (currentStimulusType)
            {
                case CorsiStimulusType.Blocks:
                    for (int i = 0; i < corsiButtonControllers.Length; i++)
                    {
                        //change name of button
                        stimulusName = configuration.StimulusNameBlocks;
                        stimulusAction = configuration.StimulusActionChangeColor;

                        //changes blocks image to block and deactivate other images
                        corsiButtonControllers[i].HideCorsiAnimalGroup();
                        // Blocks hide the animal group, so cues use WholeBlockCue instead of the
                        // up/down animation.
                        corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Block);
                    }
                    break;
                case CorsiStimulusType.Gophers:
                    for (int i = 0; i < corsiButtonControllers.Length; i++)
                    {
                        //change name of button
                        stimulusName = configuration.StimulusNameGophers;
                        stimulusAction = configuration.StimulusActionAppear;

                        //change the color of blocks (not to be confused with image colors)
                        HideBlocks(corsiButtons[i]);

                        //sets gopher image and deactivate other images
                        corsiButtonControllers[i].ActivateGopher();
                        corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Gopher);
                    }
                    break;
                case CorsiStimulusType.DogsAndMonkeys:
                    for (int i = 0; i < corsiButtonControllers.Length; i++)
                    {
                        //change name of button
                        stimulusName = configuration.StimulusNameDogsMonkeys;
                        // Both names use the combined label, which fills the {ANIMAL} placeholder
                        // in the instructions.
                        secondAnimalsName = configuration.StimulusNameDogsMonkeys;
                        stimulusAction = configuration.StimulusActionAppear;

                        //change the color of blocks (not to be confused with image colors)
                        HideBlocks(corsiButtons[i]);

                        //sets a dog or monkey image
                        corsiButtonControllers[i].ActivateDogAndMonkey();
                    }
                    break;
                case CorsiStimulusType.DogsAndGophers:
                    for (int i = 0; i < corsiButtonControllers.Length; i++)
                    {
                        //change name of button
                        stimulusName = configuration.StimulusNameDogsGophers;
                        secondAnimalsName = configuration.StimulusNameDogsGophers;
                        stimulusAction = configuration.StimulusActionAppear;

                        //change the color of blocks (not to be confused with image colors)
                        HideBlocks(corsiButtons[i]);

                        //sets a dog or gopher image
                        corsiButtonControllers[i].ActivateDogAndGopher();
                    }
                    //sets the list of at most six dogs and six other animal that are randomized
                    DogAndMonkeyOrGopherRandomizer();
                    break;
                default:
                    Debug.Log($"Unrecognized CorsiStimulusType {currentStimulusType}");
                    break;
            }
        }

        /// <summary>
        /// Sets the animal of the block about to be cued, alternating dog and second animal from
        /// lastStimWasDog. For example, starting true gives gopher, dog, gopher for a three-step
        /// sequence.
        /// </summary>
        private void SingleDogAndMonkeyOrGopherStimulusChooser()
        {
            if (lastStimWasDog)
            {
                if (currentStimulusType == CorsiStimulusType.DogsAndGophers)
                {
                    //sets gopher image
                    corsiButtonControllers[currentSequence[displayIndex]].SetAnimalType(CorsiButtonController.StimulusType.Gopher);
                }
                else if (currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
                {
                    //sets monkey image
                    corsiButtonControllers[currentSequence[displayIndex]].SetAnimalType(CorsiButtonController.StimulusType.Monkey);
                }
                secondAnimalCount += 1;
                lastStimWasDog = false;
            }
            else
            {
                corsiButtonControllers[currentSequence[displayIndex]].SetAnimalType(CorsiButtonController.StimulusType.Dog);
                dogCount += 1;
                lastStimWasDog = true;
            }
        }

        /// <summary>
        /// Gives every block outside currentSequence a random animal, so the cued blocks keep the
        /// types set during Cue.
        /// </summary>
        private void FillInDogAndMonkeyOrGopherRandomizer()
        {
            for (int i = 0; i < corsiButtons.Length; i++)
            {
                //skip the stim that are already set previously in PreCue
                if (!currentSequence.Contains(i))
                {
                    // A fair coin picks the animal. If that animal's counter has reached
                    // eachAnimalMax, the block gets the other animal.
                    if (rand.Next(0, 2) == 0)
                    {
                        if (dogCount < eachAnimalMax)
                        {
                            corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Dog);
                            dogCount += 1;
                        }
                        else
                        {
                            if (currentStimulusType == CorsiStimulusType.DogsAndGophers)
                            {
                                //sets Gopher image
                                corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Gopher);
                            }
                            else if (currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
                            {
                                //sets monkey image
                                corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Monkey);
                            }
                            secondAnimalCount += 1;
                        }
                    }
                    else
                    {
                        if (secondAnimalCount < eachAnimalMax)
                        {
                            if (currentStimulusType == CorsiStimulusType.DogsAndGophers)
                            {
                                //sets gopher image
                                corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Gopher);
                            }
                            else if (currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
                            {
                                //sets monkey image
                                corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Monkey);
                            }
                            secondAnimalCount += 1;
                        }
                        else
                        {
                            //sets dog image
                            corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Dog);
                            dogCount += 1;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Lays out every block with a coin flip per block. The local counters start at 0, so the
        /// cap applies only within this pass and leaves the field counters untouched.
        /// </summary>
        public void DogAndMonkeyOrGopherRandomizer()
        {
            //reset count
            int dogCount = 0, secondAnimalCount = 0;

            for (int i = 0; i < corsiButtonControllers.Length; i++)
            {
                if (rand.Next(0, 2) == 0)
                {
                    if (dogCount < eachAnimalMax)
                    {
                        //sets dog image
                        corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Dog);
                        dogCount += 1;
                    }
                    else
                    {
                        if (currentStimulusType == CorsiStimulusType.DogsAndGophers)
                        {
                            //sets Gopher image
                            corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Gopher);
                        }
                        else if (currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
                        {
                            //sets monkey image
                            corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Monkey);
                        }
                        secondAnimalCount += 1;
                    }
                }
                else
                {
                    if (secondAnimalCount < eachAnimalMax)
                    {
                        if (currentStimulusType == CorsiStimulusType.DogsAndGophers)
                        {
                            //sets Gopher image
                            corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Gopher);
                        }
                        else if (currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
                        {
                            //sets monkey image
                            corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Monkey);
                        }
                        secondAnimalCount += 1;
                    }
                    else
                    {
                        //sets dog image
                        corsiButtonControllers[i].SetAnimalType(CorsiButtonController.StimulusType.Dog);
                        dogCount += 1;
                    }
                }
            }
        }

        /// <summary>
        /// Called when the distractor window expires. The shared reset first adds a hit or miss
        /// from lastDistractorCorrect, then a no-response is added as well.
        /// </summary>
        private void ResetDistractorTaskWithNoAnswer()
        {
            ResetDistractorTask();

            stageDistractorNoResponse++;
            distractorNoResponse++;
        }

        /// <summary>
        /// Ends one distractor: tallies it, restores the panels, then moves to the next cue or to
        /// selection. After that, displayIndex is advanced.
        /// </summary>
        private void ResetDistractorTask()
        {
            if (lastDistractorCorrect)
            {
                stageDistractorHits++;
                distractorHits++;
            }
            else
            {
                stageDistractorMiss++;
                distractorMiss++;
            }

            distractorStimulus.gameObject.SetActive(true);
            itiPanel.SetActive(false);
            distractorPanel.SetActive(false);
            distractorLeftDogBone.gameObject.SetActive(false);
            distractorRightDogBone.gameObject.SetActive(false);

            // More positions remain, so the next cue follows. Otherwise the task's selection state
            // starts.
            if (displayIndex + 1 < currentSequence.Count)
            {
                PreCue();
            }
            else
            {
                //skipping selection for Sequencing Corsi 
                if (corsiTask == CorsiTask.SequencingCorsi)
                {
                    SplitSelect1();
                }
                else
                {
                    Selection();
                }
            }
            // ComplexCorsi advances the cue position here because CueUpdate skips the increment
            // when it goes to the distractor.
            displayIndex++;
        }

        //Check if user's answer is correct
        public void DistractorCorrectness(bool correct)
        {
            lastDistractorCorrect = correct;
        }

        /// <summary>
        /// Public hook that ends the distractor early once a drop has been reported.
        /// </summary>
        public void DistractorEnded()
        {
            ResetDistractorTask();
        }

        #region State Machine

        //------------------------------------------------------------------------------------------
        //  STATE MACHINE FUNCTIONS
        //------------------------------------------------------------------------------------------

        void Init()
        {
            // These wrappers fire a trigger immediately. A trigger only has an effect from states
            // that ConstructStateMachine links with it.
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.Init);
        }

        void Explanation()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.Explanation);
        }

        void ITI()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.ITI);
        }

        void PreCue()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.PreCue);
        }
        void Cue()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.Cue);
        }
        void Selection()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.Selection);
        }

        void SplitSelect1()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.SplitSelect1);
        }

        void SplitSelect2()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.SplitSelect2);
        }

        void Distractor()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.Distractor);
        }

        void  WaitForReadyToContinue() {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.WaitForReadyToContinue);
        }

        void End()
        {
            corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.End);
        }

        /// <summary>
        /// Returns whether the response was perfect, along with the checker's correct-spot and
        /// wrong-spot counts. Reverse stages check against the cued order reversed.
        /// </summary>
        private (bool, int, int) CheckInputCorrectness()
        {
            bool correct;
            int correctlySelected = 0, incorrectlySelected = 0;
            //create a list that will contain the sequence used for checking
            var checkCorrectnessList = new List<int>();
            //Backwards is reverse of the current sequence
            if (stage == CorsiStage.ReversePractice || stage == CorsiStage.ReverseSequence)
            {
                //using for-loop to add item to checkCorrectnessList in reverse order by inputting items in currentSequence in reverse index
                for (int i = currentSequence.Count - 1; i >= 0; i--)
                {
                    // Reverse target. For example, cued [9, 1, 3] must be entered as [3, 1, 9].
                    checkCorrectnessList.Add(currentSequence[i]);
                }
            }
            else //forward
            {
                for (int i = 0; i < currentSequence.Count; i++)
                {
                    checkCorrectnessList.Add(currentSequence[i]);
                }
            }

            //if in SequencingCorsi Mode, will check separately
            if (corsiTask == CorsiTask.SequencingCorsi)
            {
                var onlyAnimal1 = new List<int>();
                var onlyAnimal2 = new List<int>();
                int firstCorrectSelected, secondCorrectSelected, firstIncorrectSelected, secondIncorrectSelected;
                bool firstCorrect, secondCorrect;
                for (int i = 0; i < checkCorrectnessList.Count; i++)
                {
                    var spotID = checkCorrectnessList[i];
                    // Splits the target by each block's current animal. Dogs go to one list and
                    // every other type to the other, keeping the target order.
                    if (corsiButtonControllers[spotID].CurrentAnimalType == CorsiButtonController.StimulusType.Dog)
                    {
                        onlyAnimal1.Add(spotID);
                    }
                    //Block, Gopher and Monkey types are to be stored in onlyAnimal2
                    else
                    {
                        onlyAnimal2.Add(spotID);
                    }
                }

                (firstCorrect, firstCorrectSelected, firstIncorrectSelected) = CorrectnessChecker.CheckCorrectness(onlyAnimal1, secondAnimalInput);

                // Dog positions are checked against secondAnimalInput because dogs are picked in
                // the second split phase. The other animal is checked against the first phase.
                correctlySelected += firstCorrectSelected;
                incorrectlySelected += firstIncorrectSelected;

                (secondCorrect, secondCorrectSelected, secondIncorrectSelected) = CorrectnessChecker.CheckCorrectness(onlyAnimal2, firstAnimalInput);

                correctlySelected += secondCorrectSelected;
                incorrectlySelected += secondIncorrectSelected;

                //both animal sequence need to be correct
                correct = firstCorrect && secondCorrect;
            }
            else
            {
                (correct, correctlySelected, incorrectlySelected) = CorrectnessChecker.CheckCorrectness(checkCorrectnessList, input);
            }

            return (correct, correctlySelected, incorrectlySelected);
        }

        /// <summary>
        /// Practice ends after the whole practice list. One failed round replays the explanation as
        /// a remedial practice, and otherwise the next stage begins.
        /// </summary>
        void PracticeStageAdvance()
        {
            // The practice list has two entries, so this fires after the second trial.
            if (trialNumber == sequenceList.Count)
            {
                if (trialErrors > 0 && !remedialDone)
                {
                    remedial = true;
                    Explanation();
                }
                else
                {
                    remedial = false;

                    NextStage();
                    Explanation();
                }
            }
            else
            {
                PreCue();
            }
        }

        /// <summary>
        /// Order matters: lives are taken first, the next length is then chosen, and only then is
        /// the end of the stage decided from the updated length and lives.
        /// </summary>
        private void SequenceStateLogisticsController()
        {
            LivesHandler();
            SequenceLengthHandler();
            SequenceStateAdvancer();

            // A length change, or a lost life with two results held, clears the results so the
            // next decision starts from new trials.
            if (prevSequenceLength != sequenceLength || (lives < lifeMaximum && lastResponsesCorrect.Count >= 2))
            {
                prevSequenceLength = sequenceLength;
                lastResponsesCorrect.Clear();  // also resets last lives state back to normal
            }
        }

        /// <summary>
        /// Empties the number label on every block.
        /// </summary>
        private void ClearStimuliNumbers()
        {
            //remove the number in the stimuli
            for (int a = 0; a < corsiButtons.Length; a++)
            {
                string b = "";

                corsiButtons[a].GetComponentInChildren<Text>().text = b;
            }
        }

        /// <summary>
        /// Per-stage reset done at each explanation. Custom runs restart at list index 0 instead of
        /// length 2.
        /// </summary>
        private void ResetStageValues()
        {
            stageDistractorHits = 0;
            stageDistractorMiss = 0;
            stageDistractorNoResponse = 0;
            isFirstDemoOfSequence = true;
            trialErrors = 0;
            trialNumber = 0;
            numTrialsAtSequenceCount = 0;
            lastResponsesCorrect.Clear();
            sequenceLength = 2;

            if (isCustomTrial)
            {
                sequenceLength = 0;
            }
        }

        /// <summary>
        /// Practice always draws two sequences from the length-3 bag, whatever the algorithm.
        /// </summary>
        private void GeneratePracticeSequenceList()
        {
            sequenceList.Clear();

            sequenceList.Add(allSequences[3].PopNext());
            sequenceList.Add(allSequences[3].PopNext());
        }

        /// <summary>
        /// Custom runs use the list entry at index sequenceLength as the bag index. For example,
        /// lengths [3, 5, 4] at index 1 draw from bag 5.
        /// </summary>
        private void GenerateSequence()
        {
            if (isCustomTrial)
            {
                GenerateSequenceList(customTrialLength[sequenceLength]);
            }
            else
            {
                GenerateSequenceList(sequenceLength);
            }
        }

        //Create sequence
        private void GenerateSequenceList(int newBlockCount)
        {
            // Draws maxTrialsPerSequenceLength sequences of the given length. Custom runs draw
            // one.
            sequenceList.Clear();

            for (int a = 0; a < maxTrialsPerSequenceLength; a++)
            {
                sequenceList.Add(allSequences[newBlockCount].PopNext());
            }
        }

        /// <summary>
        /// Percent of this stage's distractors that were hits. With none played it reports 100, so
        /// the display starts white.
        /// </summary>
        private double CalculateDistractorPercentCorrect()
        {
            // cannot / 0
            if (stageDistractorHits + stageDistractorMiss + stageDistractorNoResponse == 0)
            {
                return 100.0;
            }

            // For example, 17 hits out of 20 gives 85.0 (white), while 16 out of 19 gives 84.2,
            // shown as 84 (red).
            return ((double) stageDistractorHits / (double) (stageDistractorHits + stageDistractorMiss + stageDistractorNoResponse)) * 100.0;
        }

        #endregion

        //Show the number input panel
        private void ShowStatsPanel(bool show, string title = "Title", string textField = "TextField", string playButtonText = "PlayButton")
        {
            //update text based on the argument
            statsTitle.text = title;
            // Hiding the panel also hides the play button, and the menu button shows only while
            // the panel is up and the device is not locked.
            statsTextField.text = textField;
            statsPanel.SetActive(show);

            this.playButtonText.text = playButtonText;
            playButton.gameObject.SetActive(show);

            menuButton.gameObject.SetActive(!PlayerData.GlobalData.IsLocked && show);
        }

        //Show the ITI panel
        private void ShowITI(bool show)
        {
            itiPanel.SetActive(show);
        }

        //Show the ITI panel and correct/incorrect answer feedback
        private void ShowFeedBack(bool show)
        {
            // Feedback hides Submit and Clear. Turning it off brings them back.
            submitButton.gameObject.SetActive(!show);
            clearButton.gameObject.SetActive(!show);
            itiPanel.SetActive(show);
            feedbackRoot.SetActive(show);
            // Shows the result of the latest trial. With no results it leaves the feedback images
            // as they were.
            if (lastResponsesCorrect.Count > 0)
            {
                positiveFeedback.gameObject.SetActive(lastResponsesCorrect.Head);
                negativeFeedback.gameObject.SetActive(!lastResponsesCorrect.Head);
            }
        }

        private void ShowDistractor(bool show)
        {
            //Reusing ITI panel as red background
            itiPanel.SetActive(show);
            distractorPanel.SetActive(show);
        }

        //selection of a previously shown stimulus
        public void StimInDemo()
        {
            // Puts the board in watch mode: blocks are disabled and tinted blue, the buttons are
            // locked, and the title asks the player to watch.
            submitButton.gameObject.SetActive(true);
            clearButton.gameObject.SetActive(true);
            itiPanel.SetActive(false);

            //                      prompt to watch closely
            for (int a = 0; a < corsiButtons.Length; a++)
            {
                corsiButtons[a].interactable = false;
                // color blue
                corsiButtons[a].image.color = Color.blue;
            }

            submitButton.interactable = false;
            clearButton.interactable = false;
            submitButtonText.text = configuration.WatchButton;
            // Fills the watch prompt's {NAME} with the current stimulus name.
            stimTextTitle.GetComponentInChildren<Text>().text = configuration.WatchStimulusDesc.Replace("{NAME}", stimulusName);
        }

        //"your turn" to select the stimulus in selection panel
        void StimInSelection()
        {
            // Opens the board for answers. SequencingCorsi first fills the blocks that were not
            // cued so every block shows an animal.
            if (corsiTask == CorsiTask.SequencingCorsi)
            {
                //fill in the rest of the animal with dog or the otherAnimal
                FillInDogAndMonkeyOrGopherRandomizer();
            }

            //                      your turn and select stim
            for (int a = 0; a < corsiButtonControllers.Length; a++)
            {
                corsiButtons[a].interactable = true;
                //change corsi button image back to up
                if (corsiTask == CorsiTask.SequencingCorsi)
                {
                    corsiButtonControllers[a].MakeAnonymous();
                }
                else if (currentStimulusType != CorsiStimulusType.Blocks)
                {
                    corsiButtonControllers[a].GoUp();
                }
            }

            //enable select button
            submitButtonText.text = configuration.YourTurnButton;
            // Submit stays locked until the first tap, when CorsiButtonClick enables it.
            submitButton.interactable = false;
            stimTextTitle.GetComponentInChildren<Text>().text = configuration.YourTurnStimulusDesc.Replace("{NAME}", stimulusName);

            //enable clear button
            clearButton.interactable = true;
        }

        /// <summary>
        /// Reports whether NextStage would advance. Basic mode stops two names before the end of
        /// CorsiStage, and the other modes can reach its last name.
        /// </summary>
        public bool PeekNextStage()
        {
            if (currentMode == CorsiMode.Basic)
            {
                if ((int)stage + 1 < Enum.GetNames(typeof(CorsiStage)).Length - 2)
                {
                    return true;
                }
            }
            else if (currentMode == CorsiMode.BasicBackwards)
            {
                if ((int)stage + 1 < Enum.GetNames(typeof(CorsiStage)).Length)
                {
                    return true;
                }
            }
            else
            {
                if ((int)stage + 1 < Enum.GetNames(typeof(CorsiStage)).Length)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Moves the stage forward under the same limits as PeekNextStage, so it does nothing at
        /// the last allowed stage.
        /// </summary>
        public void NextStage()
        {
            if (currentMode == CorsiMode.Basic)
            {
                if ((int)stage + 1 < Enum.GetNames(typeof(CorsiStage)).Length - 2)
                {
                    stage++;
                }
            }
            else if (currentMode == CorsiMode.BasicBackwards)
            {
                if ((int)stage + 1 < Enum.GetNames(typeof(CorsiStage)).Length)
                {
                    stage++;
                }
            }
            else
            {
                if ((int)stage + 1 < Enum.GetNames(typeof(CorsiStage)).Length)
                {
                    stage++;
                }
            }
        }

        /// <summary>
        /// A fair coin that decides which animal the first cue of a sequence shows.
        /// </summary>
        public void RandomizeLastStimType()
        {
            int coinFlip = rand.Next(0, 2);
            if (coinFlip == 0)
            {
                lastStimWasDog = true;
            }
            else
            {
                lastStimWasDog = false;
            }
        }

        #region Corsi State Machine State Functions

        /// <summary>
        /// Fires Init as soon as the machine starts. EntryUpdate would fire it after a play click
        /// if the machine were still in Entry.
        /// </summary>
        private void EntryEnter()
        {
            Init();
        }

        private void EntryUpdate()
        {
            //waiting for player to click the play button
            if (playClicked)
            {
                playClicked = false;
                Init();
            }
        }

        /// <summary>
        /// Resets every run-wide counter and bag, sets the task name and instruction time, picks
        /// the starting stage, and returns the trigger that leads into Explanation.
        /// </summary>
        private CorsiStateTrigger? InitEnter()
        {
            assessmentStartTime = Epoch.Time;

            //reset all remaining stimuli in all of the Depletable Sequence Bags
            for(int index = 0; index < allSequences.Length; ++index)
            {
                // Entries 0 and 1 are null in both sequence layouts, so they are skipped.
                if(!(allSequences[index] is null))
                    allSequences[index].Reset();
            }

            switch (corsiTask)
            {
                case CorsiTask.SimpleCorsi:
                    corsiTaskName = configuration.TaskNameSimpleCorsi;
                    instructionsTimeLimit = DEFAULT_INSTRUCTIONS_TIME;
                    break;
                case CorsiTask.ComplexCorsi:
                    corsiTaskName = configuration.TaskNameComplexCorsi;
                    instructionsTimeLimit = SELECTION_TIME; // complex corsi has a longer timeout before starting
                    break;
                case CorsiTask.SequencingCorsi:
                    corsiTaskName = configuration.TaskNameSequencingCorsi;
                    instructionsTimeLimit = SELECTION_TIME;
                    break;
            }

            // The quit menu is hidden on locked devices.
            menuButton.gameObject.SetActive(!PlayerData.GlobalData.IsLocked);

            SetStimuli();

            // Only ComplexCorsi uses the distractor bags, so only it refills them to a balanced
            // set.
            if (corsiTask == CorsiTask.ComplexCorsi)
            {
                isDogDistractorStimBag.Reset();
                boneOnLeftBag.Reset();
            }

            // An initial coin flip. PreCueEnter flips again at the start of every sequence.
            lastStimWasDog = rand.Next(0, 2) == 0; 

            remedialDone = false;

            noResponse = 0;
            hits = 0;
            misses = 0;
            lastCorrectSequenceLength = 0;
            clearCount = 0;

            trialErrors = 0;
            trialNumber = 0;
            numTrialsAtSequenceCount = 0;
            sequenceLength = 2;

            // for custom trials you start at index 0 and increment through 1,...,n-1 of the custom trial length
            if (isCustomTrial)
            { 
                sequenceLength = 0;
            }

            lastResponsesCorrect.Clear();

            remedial = false;
            startOfStage = true;
            isFirstDemoOfSequence = true;

            // Backwards mode starts in the reverse stages and the other modes in the forward ones.
            // Disabling the tutorial skips the practice stage.
            stage = currentMode == CorsiMode.BasicBackwards ?
                (corsiBlocksStageInfo.EnableTutorial ? CorsiStage.ReversePractice : CorsiStage.ReverseSequence) : 
                (corsiBlocksStageInfo.EnableTutorial ? CorsiStage.ForwardPractice : CorsiStage.ForwardSequence);

            return CorsiStateTrigger.Explanation;
        }

        /// <summary>
        /// Sets up the instruction screen for the stage, resets the stage counters and practice
        /// list, and hides the play button until the wait ends.
        /// </summary>
        private void ExplanationEnter()
        {
            //Make play button uninteractable and fade it out
            playButton.interactable = false;
            playButtonText.color = buttonFadeInStart;

            string title = "";
            string stimDesc = "";
            string buttonText = "";

            practiceIndicatorText.text = configuration.ExplanationAssessment;

            if (stage == CorsiStage.ForwardPractice || stage == CorsiStage.ForwardSequence)
            {
                forwardOrReverse = "";
                stimulusOrder = configuration.ExplanationOrderSame;
            }
            else
            {
                forwardOrReverse = configuration.ExplanationNameReverse;
                stimulusOrder = configuration.ExplanationOrderReverse;
            }

            //reset stats values
            ResetStageValues();

            //create the list, get max length to set input buffer
            GeneratePracticeSequenceList();
            // Sized to the practice list, which holds two entries.
            lastResponsesCorrect = new RingBuffer<bool>(sequenceList.Count);

            //make it indicate its meant for demo
            StimInDemo();

            // Makes the next ITI skip feedback, since no trial has run in this stage yet.
            startOfStage = true;

            // Fills the practice description with name, action and order. For example, blocks in
            // reverse order use the reverse order text.
            string corsiStimDescFormattable = configuration.PracticeDesc.Replace("{NAME}", stimulusName).Replace("{ACTION}", stimulusAction).Replace("{ORDER}", stimulusOrder);
            switch (stage)
            {
                case CorsiStage.ForwardPractice:
                case CorsiStage.ReversePractice:
                    title = configuration.PracticeTitle.Replace("{ForwardOrReverse}", forwardOrReverse).Replace("{CorsiTaskName}", corsiTaskName);

                    // A remedial round prefixes the practice-again text and marks the retry used,
                    // so a second failure moves on.
                    if (remedial)
                    {
                        remedialDone = true;
                        remedial = false;
                        stimDesc = configuration.PracticeAgain + " " + corsiStimDescFormattable;
                    }
                    else
                    {
                        stimDesc = corsiStimDescFormattable;
                    }

                    buttonText = configuration.PracticeButton;
                    practiceIndicatorText.text = configuration.PracticeButton;
                    break;
                case CorsiStage.ForwardSequence:
                case CorsiStage.ReverseSequence:
                    title = configuration.AssessmentTitle.Replace("{ForwardOrReverse}", forwardOrReverse).Replace("{CorsiTaskName}", corsiTaskName);
                    stimDesc = corsiStimDescFormattable;
                    buttonText = configuration.StartButton;
                    break;
                default:
                    Debug.Log($"Unexpected CorsiStage: {stage}");
                    break;
            }

            //set time limit
            endTime = Time.time + instructionsTimeLimit;

            if (corsiTask == CorsiTask.ComplexCorsi)
            {
                // ComplexCorsi appends the distractor instructions after a blank line.
                string secondaryError = configuration.ExplanationComplexDesc.Replace("{NAME}", stimulusName).Replace("{ACTION}", stimulusAction).Replace("{ANIMAL}", secondAnimalsName);
                stimDesc = stimDesc + "\n\n" + secondaryError;
            }
            else if (corsiTask == CorsiTask.SequencingCorsi)
            {
                string sequencingInstruction = configuration.ExplanationSequencingDesc.Replace("{ANIMAL}", secondAnimalsName);
                stimDesc = stimDesc + "\n\n" + sequencingInstruction;
            }

            // The button label is then replaced by the loading text until ExplanationUpdate shows
            // Ready.
            ShowStatsPanel(true, title, stimDesc, buttonText);

            // stop player from clicking instructions
            playButtonText.text = configuration.LoadingButton;
        }

        /// <summary>
        /// Clearing remedial here means the text appears only in the explanation that follows a
        /// failed practice.
        /// </summary>
        private void ExplanationExit()
        {
            remedial = false;
            ShowStatsPanel(false);
        }

        /// <summary>
        /// Fades the play text in over the instruction time. For example, with a 5 s limit, 2.5 s
        /// in gives half opacity, and at the deadline the button unlocks and reads Ready.
        /// </summary>
        private void ExplanationUpdate()
        {
            //wait until instructionsTime is over
            float startTime = endTime - instructionsTimeLimit;
            float playButtonFadeInMagnitude = Mathf.Clamp(((Time.time - startTime) / instructionsTimeLimit), 0.0f, 1.0f);

            playButtonText.color = Color.Lerp(buttonFadeInStart, Color.white, playButtonFadeInMagnitude);

            if (Time.time >= endTime)
            {
                playButton.interactable = true;
                playButtonText.text = configuration.ReadyButton;
            }

            // control play button as next button
            if (playClicked)
            {
                // The button is not interactable before the deadline, so this path runs only after
                // the wait.
                playClicked = false;
                ITI();
            }
        }

        /// <summary>
        /// Practice trials show feedback, except for the first ITI of a stage, which shows only the
        /// plain panel.
        /// </summary>
        private void ITIEnter()
        {
            //ignore feedback at the start of each stages
            if ((stage == CorsiStage.ForwardPractice || stage == CorsiStage.ReversePractice) && !startOfStage)
            {
                ShowFeedBack(true);
            }
            else
            {
                ShowITI(true);
            }

            if (startOfStage)
            {
                startOfStage = false;
            }

            // The ITI lasts ITI_DELAY seconds before ITIUpdate decides what comes next.
            endTime = Time.time + ITI_DELAY;
        }

        /// <summary>
        /// Hides feedback and the panel, then returns the board to watch mode for the next cue.
        /// </summary>
        private void ITIExit()
        {
            //turn off answer feedback
            ShowFeedBack(false);

            //set visual for demo of stimuli
            StimInDemo();
        }

        /// <summary>
        /// After the delay, practice stages use the practice rule and sequence stages the algorithm
        /// rules. Both end in PreCue, Explanation or End.
        /// </summary>
        private void ITIUpdate()
        {
            //wait till end of ITI will transition to Pre-Cue
            if (Time.time > endTime)
            {
                switch (stage)
                {
                    case CorsiStage.ForwardPractice:
                    case CorsiStage.ReversePractice:
                        PracticeStageAdvance();
                        break;
                    case CorsiStage.ForwardSequence:
                    case CorsiStage.ReverseSequence:
                        SequenceStateLogisticsController();
                        break;
                    default:
                        break;
                }
            }
        }

        /// <summary>
        /// Once per sequence it re-randomizes the animals and converts the current trial's string
        /// into currentSequence. Every cue then waits BETWEEN_CUE_DELAY.
        /// </summary>
        private void PreCueEnter()
        {
            trialStartTime = Epoch.Time;

            if (isFirstDemoOfSequence)
            {
                RandomizeLastStimType();

                if (currentStimulusType == CorsiStimulusType.DogsAndGophers || currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
                    DogAndMonkeyOrGopherRandomizer();

                isFirstDemoOfSequence = false;

                //convert first input in sequence to label
                for (int i = 0; i < sequenceList[numTrialsAtSequenceCount].Length; i++)
                {
                    // sequenceList is indexed by trials already played at this length. For
                    // example, "A24" adds 9, 1 and 3.
                    currentSequence.Add(labelToIndexMap[sequenceList[numTrialsAtSequenceCount][i]]);
                }
            }

            StimInDemo();
            endTime = Time.time + BETWEEN_CUE_DELAY;
        }

        private void PreCueUpdate()
        {
            //wait until endTime, then transition to Cue
            if (Time.time > endTime)
            {
                // Moves to Cue once the pre-cue pause has passed.
                corsiStateMachine.ActivateTriggerImmediate(CorsiStateTrigger.Cue);
            }
        }

        /// <summary>
        /// Shows the cue at displayIndex. SequencingCorsi first assigns that block's animal, so the
        /// cued animals alternate.
        /// </summary>
        private void CueEnter()
        {
            //sets the disguises of shown stimuli every trial when pressing submit
            if (corsiTask == CorsiTask.SequencingCorsi)
            {
                SingleDogAndMonkeyOrGopherStimulusChooser();
            }

            //highlight the stimulus to show its used in sequence
            if (currentStimulusType == CorsiStimulusType.Blocks)
            {
                corsiButtonControllers[currentSequence[displayIndex]].WholeBlockCue();
            }
            else
            {
                corsiButtonControllers[currentSequence[displayIndex]].GoUpThenGoDown();
            }

            // The next step waits for the full up, hold and down time plus a pause.
            endTime = Time.time + CueDisplayTime + BETWEEN_CUE_DELAY;
        }

        /// <summary>
        /// After the cue, ComplexCorsi always goes to the distractor, and the other tasks cue the
        /// next position or start selection at the end of the sequence.
        /// </summary>
        private void CueUpdate()
        {
            if (Time.time > endTime)
            {
                if (displayIndex + 1 < currentSequence.Count)
                {
                    //for distractor trial
                    if (corsiTask == CorsiTask.ComplexCorsi)
                    {
                        Distractor();
                    }
                    else
                    {
                        // Simple and Sequencing move the cue position here. ComplexCorsi moves it
                        // in ResetDistractorTask instead.
                        displayIndex++;
                        PreCue();
                    }
                }
                else
                {
                    //skipping selection for Sequencing Corsi 
                    if (corsiTask == CorsiTask.ComplexCorsi)
                    {
                        Distractor();
                    }
                    else if (corsiTask == CorsiTask.SequencingCorsi)
                    {
                        SplitSelect1();
                    }
                    else
                    {
                        Selection();
                    }
                }
            }
        }

        /// <summary>
        /// Draws the animal and the bone side from their balanced bags, shows the stage accuracy
        /// and starts the drag timer.
        /// </summary>
        void DistractorEnter()
        {
            //randomize distractor direction
            if(isDogDistractorStimBag.PopNext())
            {
                distractorStimulus.IsDog = true;
                distractorStimulus.SetStimulusSprite(dogSprite);
            }
            else
            {
                distractorStimulus.IsDog = false;
                distractorStimulus.SetStimulusSprite(monkeySprite);
            }

            ShowDistractor(true);

            if(boneOnLeftBag.PopNext())
            {
                distractorLeftDogBone.gameObject.SetActive(true);
                distractorRightBanana.gameObject.SetActive(true);
                distractorRightDogBone.gameObject.SetActive(false);
                distractorLeftBanana.gameObject.SetActive(false);
            }
            else
            {
                distractorRightDogBone.gameObject.SetActive(true);
                distractorLeftBanana.gameObject.SetActive(true);
                distractorLeftDogBone.gameObject.SetActive(false);
                distractorRightBanana.gameObject.SetActive(false);
            }

            //display percent in red when percent falls below 85%
            double per = Math.Floor(CalculateDistractorPercentCorrect());
            // Floored value. For example, 84.7 shows as 84% and is coloured red.
            distractorPercentCorrectDisplay.text = per + "%";
            if (per >= distractorCorrectThreshold)
            {
                distractorPercentCorrectDisplay.color = Color.white;
            }
            else
            {
                distractorPercentCorrectDisplay.color = Color.red;
            }

            //change submitButton name to Drag
            submitButtonText.text = configuration.DragButton;

            endTime = Time.time + DISTRACTOR_TIME_LIMIT;
        }

        /// <summary>
        /// Cancels any drag still in progress so the stimulus does not carry over, then hides the
        /// distractor.
        /// </summary>
        void DistractorExit()
        {
            //Make sure it cancels the drag
            distractorStimulus.CancelDrag();

            ShowDistractor(false);

            //change back
            submitButtonText.text = configuration.WatchButton;
        }

        void DistractorUpdate()
        {
            //wait till end of distractor will transition to next state
            if (Time.time > endTime)
            {
                // With no answer in time, the distractor is closed and counted as a no-response.
                ResetDistractorTaskWithNoAnswer();
            }
        }

        /// <summary>
        /// Opens the board, timestamps the response start and starts the selection window.
        /// </summary>
        private void SelectionEnter()
        {
            StimInSelection();
            responseStartTime = Epoch.Time;
            endTime = Time.time + SELECTION_TIME;
        }

        private void SelectionExit()
        {
            StimInDemo();
            // Runs after SubmitSelection has recorded the trial, so clearing the sequence here
            // cannot affect the check.
            ClearInputForNewSequence();

            stimTextTitle.text = configuration.CorsiBlocksTitle;
        }

        /// <summary>
        /// Clear is handled before the timeout check, and a submit or an expired window both lead
        /// to SubmitSelection.
        /// </summary>
        private void SelectionUpdate()
        {
            //clearButton processing
            if (clearClicked)
            {
                ClearInput();
            }

            //if time hits 0, skip it and move on to next
            bool timeOut = Time.time > endTime;

            //Sequence program main logic loop, 
            if (submitClicked || timeOut)
            {
                SubmitSelection(timeOut);
            }
        }

        /// <summary>
        /// First split phase: the player picks only the non-dog animal. Submit stays locked until a
        /// tap, and tap numbering restarts.
        /// </summary>
        private void SplitSelection1Enter()
        {
            StimInSelection();
            responseStartTime = Epoch.Time;

            if (currentStimulusType == CorsiStimulusType.DogsAndGophers)
            {
                leftTitleImage.sprite = smallGopherSprite;
                rightTitleImage.sprite = smallGopherSprite;

                stimTextTitle.text = configuration.SelectGophers;
                submitButtonText.text = configuration.SelectGophers;
                submitButton.interactable = false;
                clearButtonText.text = configuration.ClearGophers;
            }
            else if(currentStimulusType == CorsiStimulusType.DogsAndMonkeys)
            {
                leftTitleImage.sprite = smallMonkeySprite;
                rightTitleImage.sprite = smallMonkeySprite;

                stimTextTitle.text = configuration.SelectMonkeys;
                submitButtonText.text = configuration.SelectMonkeys;
                submitButton.interactable = false;
                clearButtonText.text = configuration.ClearMonkeys;
            }

            leftTitleImage.color = Color.white;
            rightTitleImage.color = Color.white;

            inputCounter = 1;

            endTime = Time.time + SELECTION_TIME;
        }

        /// <summary>
        /// Copies this phase's taps before the second phase appends its own to input.
        /// </summary>
        private void SplitSelection1Exit()
        {
            for (int i = 0; i < input.Count; i++)
            {
                firstAnimalInput.Add(input[i]);
            }
        }

        private void SplitSelection1Update()
        {
            //clearButton processing
            if (clearClicked)
            {
                ClearInput();
            }

            //if time hits 0, skip it and move on to next
            if (submitClicked || Time.time > endTime)
            {
                //move on to SplitSelection2
                SplitSelect2();

                //make corsi button images anonymous again
                for (int a = 0; a < corsiButtonControllers.Length; a++)
                {
                    corsiButtonControllers[a].MakeAnonymous();
                }

                submitClicked = false;
            }
        }

        /// <summary>
        /// Marks where phase-one taps end in input. With no taps this is -1, so phase two starts at
        /// index 0.
        /// </summary>
        private void SplitSelection2Enter()
        {
            lastFirstAnimalIndex = input.Count - 1;

            //clear number on buttons
            ClearStimuliNumbers();

            //show the small dogs
            leftTitleImage.sprite = smallDogSprite;
            rightTitleImage.sprite = smallDogSprite;
            leftTitleImage.color = Color.white;
            rightTitleImage.color = Color.white;

            stimTextTitle.text = configuration.SelectDogs;
            submitButtonText.text = configuration.SelectDogs;
            submitButton.interactable = false;
            clearButtonText.text = configuration.ClearDogs;

            inputCounter = 1;
            endTime = Time.time + SELECTION_TIME;
        }

        /// <summary>
        /// Hides the split titles and resets the board and labels for the next trial.
        /// </summary>
        private void SplitSelection2Exit()
        {
            //hide the image
            leftTitleImage.color = Color.clear;
            rightTitleImage.color = Color.clear;

            StimInDemo();
            ClearInputForNewSequence();

            stimTextTitle.text = configuration.CorsiBlocksTitle;
            clearButtonText.text = configuration.ClearButton;
        }

        /// <summary>
        /// On submit or timeout, the taps after the phase-one boundary are copied into
        /// secondAnimalInput before the trial is checked.
        /// </summary>
        private void SplitSelection2Update()
        {
            //clearButton processing
            if (clearClicked)
            {
                ClearInput();
            }

            //if time hits 0, skip it and move on to next
            bool timeOut = Time.time > endTime;

            //Sequence program main logic loop, 
            if (submitClicked || timeOut)
            {
                for (int i = lastFirstAnimalIndex + 1; i < input.Count; i++)
                {
                    secondAnimalInput.Add(input[i]);
                }

                SubmitSelection(timeOut);

                submitClicked = false;
            }
        }

        /// <summary>
        /// Reports the final statistics and script outputs, then shows the end screen. Its menu
        /// button becomes Continue.
        /// </summary>
        private void EndEnter()
        {
            corsiBlocksStageInfo.NotifyStats(currentStimulusType, longestForwardSequenceLength,
                longestReverseSequenceLength, hits, misses, noResponse, totalImperfectSequence,
                numCorrectResponsesInCorrectSpot, numCorrectResponsesInWrongSpot, distractorHits,
                distractorMiss, distractorNoResponse, corsiTask, assessmentStartTime);

            // set script outputs
            corsiBlocksStageInfo.PopulateScriptContextOutputs(scriptContext);

            string desc = configuration.EndScreenDesc.Replace("{CorsiTaskName}", corsiTaskName);

            if (corsiBlocksStageInfo.ShowScore)
            {
                // Share of non-practice trials that were correct. For example, 6 hits, 3 misses
                // and 1 no-response give 60.0%.
                double percentCorrect = ((double)hits / (double)(hits + misses + noResponse));

                statsTitle.text = configuration.EndScreenTitle;
                statsTextField.text = desc + $"\n\n{configuration.EndScreenAccuracy}: {percentCorrect * 100.0:F1}%\n\n{configuration.EndScreenSpanLevel}: {lastCorrectSequenceLength}";
            }
            else
            {
                statsTitle.text = "";
                statsTextField.text = desc;
            }

            // From here MenuClick advances the battery.
            taskFinished = true;

            menuButtonText.text = configuration.ContinueButton;

            gameObject.SetActive(true);
            playButton.gameObject.SetActive(false);
            menuButton.gameObject.SetActive(true);
            statsPanel.SetActive(true);
        }
        #endregion

        /// <summary>
        /// Read from the stage info on every submit, so this option is checked once per trial.
        /// </summary>
        private bool ShouldWaitForReadyToContinue()
        {
            return corsiBlocksStageInfo.EnableWaitForReadyToContinue;
        }

        /// <summary>
        /// Shows the same panel or feedback as an ITI would, plus an active Ready button.
        /// </summary>
        private void EnterWaitForReadyToContinue()
        {
            //ignore feedback at the start of each stages
            if ((stage == CorsiStage.ForwardPractice || stage == CorsiStage.ReversePractice) && !startOfStage)
            {
                ShowFeedBack(true);
            }
            else
            {
                ShowITI(true);
            }

            // show the submit
            submitButton.gameObject.SetActive(true);
            submitButton.interactable = true;
            submitButtonText.text = configuration.ReadyButton;
            stimTextTitle.text = configuration.WaitForReadyToContinueTitle;
        }

        /// <summary>
        /// Ready leads into the normal ITI.
        /// </summary>
        private void UpdateWaitForReadyToContinue()
        {
            if(submitClicked)
            {
                submitClicked = false;
                ITI();
            }
        }

        /// <summary>
        /// Restores the submit button and title to watch mode.
        /// </summary>
        private void ExitWaitForReadyToContinue()
        {
            submitButton.interactable = false;
            submitButtonText.text = configuration.WatchButton;
            stimTextTitle.text = configuration.CorsiBlocksTitle;
        }

        /// <summary>
        /// Wires every state's enter, exit and update methods and lists each allowed trigger. A
        /// trigger from a state not linked to it here has no matching transition.
        /// </summary>
        private StateMachine<CorsiStateBool, CorsiStateTrigger> ConstructStateMachine()
        {
            var psm = new StateMachine<CorsiStateBool, CorsiStateTrigger>(false);

            var entryState = new UpdatingLambdaState(ENTRY_STATE_NAME, EntryEnter, null, EntryUpdate);

            var initState = new TriggeringLambdaState<CorsiStateTrigger>(INIT_STATE_NAME, InitEnter, null);

            var explanationState = new UpdatingLambdaState(EXPLANATION_STATE_NAME, ExplanationEnter, ExplanationExit, ExplanationUpdate);

            var itiState = new UpdatingLambdaState(ITI_STATE_NAME, ITIEnter, ITIExit, ITIUpdate);

            var preCueState = new UpdatingLambdaState(PRE_CUE_STATE_NAME, PreCueEnter, null, PreCueUpdate);

            var cueState = new UpdatingLambdaState(CUE_STATE_NAME, CueEnter, null, CueUpdate);

            var distractorState = new UpdatingLambdaState(DISTRACTOR_STATE_NAME, DistractorEnter, DistractorExit, DistractorUpdate);

            var selectionState = new UpdatingLambdaState(SELECTION_STATE_NAME, SelectionEnter, SelectionExit, SelectionUpdate);

            var splitSelectionState1 = new UpdatingLambdaState(FIRST_SPLIT_SELECTION_STATE_NAME, SplitSelection1Enter, SplitSelection1Exit, SplitSelection1Update);

            var splitSelectionState2 = new UpdatingLambdaState(SECOND_SPLIT_SELECTION_STATE_NAME, SplitSelection2Enter, SplitSelection2Exit, SplitSelection2Update);

            var waitForReadyToContinue = new UpdatingLambdaState(WAIT_FOR_READY_TO_CONTINUE_STATE_NAME, EnterWaitForReadyToContinue, ExitWaitForReadyToContinue, UpdateWaitForReadyToContinue);

            // End has no outgoing transitions, so after it the panel waits for the menu button.
            var endState = new LambdaState(END_STATE_NAME, EndEnter);

            psm.AddEntryState(entryState);

            psm.AddState(initState);
            psm.AddState(explanationState);
            psm.AddState(itiState);
            psm.AddState(preCueState);
            psm.AddState(cueState);
            psm.AddState(distractorState);
            psm.AddState(selectionState);
            psm.AddState(splitSelectionState1);
            psm.AddState(splitSelectionState2);
            psm.AddState(waitForReadyToContinue);
            psm.AddState(endState);

            psm.AddTransition(entryState, initState, psm.CreateTriggerCondition(CorsiStateTrigger.Init));

            psm.AddTransition(initState, explanationState, psm.CreateTriggerCondition(CorsiStateTrigger.Explanation));

            psm.AddTransition(explanationState, itiState, psm.CreateTriggerCondition(CorsiStateTrigger.ITI));

            psm.AddTransition(itiState, preCueState, psm.CreateTriggerCondition(CorsiStateTrigger.PreCue));
            psm.AddTransition(itiState, explanationState, psm.CreateTriggerCondition(CorsiStateTrigger.Explanation));
            psm.AddTransition(itiState, endState, psm.CreateTriggerCondition(CorsiStateTrigger.End));

            psm.AddTransition(preCueState, cueState, psm.CreateTriggerCondition(CorsiStateTrigger.Cue));

            psm.AddTransition(cueState, preCueState, psm.CreateTriggerCondition(CorsiStateTrigger.PreCue));

            psm.AddTransition(cueState, selectionState, psm.CreateTriggerCondition(CorsiStateTrigger.Selection));

            psm.AddTransition(cueState, distractorState, psm.CreateTriggerCondition(CorsiStateTrigger.Distractor));

            psm.AddTransition(cueState, splitSelectionState1, psm.CreateTriggerCondition(CorsiStateTrigger.SplitSelect1));

            psm.AddTransition(selectionState, itiState, psm.CreateTriggerCondition(CorsiStateTrigger.ITI));

            psm.AddTransition(distractorState, preCueState, psm.CreateTriggerCondition(CorsiStateTrigger.PreCue));

            psm.AddTransition(distractorState, selectionState, psm.CreateTriggerCondition(CorsiStateTrigger.Selection));

            psm.AddTransition(distractorState, splitSelectionState1, psm.CreateTriggerCondition(CorsiStateTrigger.SplitSelect1));

            psm.AddTransition(splitSelectionState1, splitSelectionState2, psm.CreateTriggerCondition(CorsiStateTrigger.SplitSelect2));

            psm.AddTransition(splitSelectionState2, itiState, psm.CreateTriggerCondition(CorsiStateTrigger.ITI));

            // Only Selection can lead to the wait state. The split selections always go straight
            // to ITI.
            psm.AddTransition(selectionState, waitForReadyToContinue, psm.CreateTriggerCondition(CorsiStateTrigger.WaitForReadyToContinue));

            psm.AddTransition(waitForReadyToContinue, itiState, psm.CreateTriggerCondition(CorsiStateTrigger.ITI));

            return psm;
        }

        // builds the sequence bags from a list of custom sequences, sorted by length
        private static DepletableBag<string>[] ConstructCustomSequences(List<string> customSequences)
        {
            int index;
            // Eleven slots, so lengths 2 to 10 each have a bag, with 0 and 1 left null as in the
            // defaults.
            var allSequences = new DepletableBag<string>[11];

            // fill with empty bags
            allSequences[0] = null;
            allSequences[1] = null;

            for (index = 2; index < allSequences.Length; index++)
            {
                allSequences[index] = new DepletableBag<string>();
            }

            // allocate and populate
            for (index = 0; index < customSequences.Count; index++)
            {
                var currSeq = customSequences[index];

                // Strings shorter than 2 or longer than 10 labels are dropped. For example, a
                // one-label or eleven-label string is ignored.
                if (currSeq.Length >= 2 && currSeq.Length < allSequences.Length)
                {
                    allSequences[currSeq.Length].Add(currSeq);
                }
            }

            for (index = 2; index < allSequences.Length; index++)
            {
                // AutoRefill is set on every bag, including empty ones, before PrepareAssessment
                // replaces the empty ones with defaults.
                allSequences[index].AutoRefill = true;
            }

            return allSequences;
        }

        /// <summary>
        /// Each bag holds twelve strings whose label count equals the bag index.
        /// </summary>
        private static DepletableBag<string>[] ConstructDefaultSequences()
        {
            var allSequences = new DepletableBag<string>[11];

            // fill with empty bags
            allSequences[0] = null;
            allSequences[1] = null;

            allSequences[2] = new DepletableBag<string>() { "A2", "43", "5C", "26", "91", "7B", "3A", "B8", "64", "C9", "17", "85" };
            allSequences[3] = new DepletableBag<string>() { "843", "A24", "B17", "691", "9C6", "4A8", "58B", "1BC", "765", "352", "279", "C3A" };
            allSequences[4] = new DepletableBag<string>() { "46A3", "924C", "276B", "682A", "5384", "B479", "AC91", "C152", "1B37", "79C8", "8A15", "35B6" };
            allSequences[5] = new DepletableBag<string>() { "749C1", "6A798", "C2A85", "37819", "A1327", "85C4B", "B6473", "5C64A", "495BC", "18B52", "2B1A6", "95264" };
            allSequences[6] = new DepletableBag<string>() { "849152", "912A46", "C9752B", "2A6783", "A2397C", "37B8A4", "5C43B7", "485B3A", "15C468", "B3A6C1", "761C95", "6B8519" };
            allSequences[7] = new DepletableBag<string>() { "53792A1", "2A836C4", "649C85B", "41B6523", "962718C", "8C14A67", "C54B392", "B238715", "7BC5946", "1967B3A", "A852C79", "37A14B8" };
            allSequences[8] = new DepletableBag<string>() { "C4A853B2", "7164B928", "86452B39", "1976A483", "5C81324A", "9A3B5216", "67C25B81", "429681AB", "2B1348A5", "A85B496C", "35C761B4", "B32A9C56" };
            allSequences[9] = new DepletableBag<string>() { "36A84C591", "538A2467C", "9B5271A38", "B479C8315", "789B52C46", "4582B3A97", "273C16B84", "82B17A943", "14673B859", "A93C674B2", "CA138492B", "6C45983BA" };
            allSequences[10] = new DepletableBag<string>() { "B785C43921", "4691783ACB", "7C5682A439", "53281B796A", "CA14968532", "38A259CB16", "9B3C6178A5", "15CB2763A8", "24A3B59187", "815973A6BC", "624A1C8B93", "A9672B5C14" };

            // AutoRefill lets each bag keep supplying sequences however many trials are drawn from
            // it.
            for (int a = 2; a < allSequences.Length; a++)
            {
                allSequences[a].AutoRefill = true;
            }

            return allSequences;
        }


        /// <summary>
        /// Fetches the battery's option set and applies the menu and clear labels, which later
        /// states change and restore.
        /// </summary>
        private void ApplyConfiguration()
        {
            configuration = BatteryManager.GetConfiguration<ConfigurationOptions>();

            menuButtonText.text = configuration.QuitButton;
            clearButtonText.text = configuration.ClearButton;
        }

        //----------------------------------------------------------------------
        //  Configuration options
        //----------------------------------------------------------------------
        [PropertyChoiceTitle("Corsi Options", "CorsiOptions")]
        [StringFieldDisplay("DoneButton", "Done Button", "Done")]
        [StringFieldDisplay("WatchButton", "Watch Button", "Watch")]
        [StringFieldDisplay("YourTurnButton", "Your Turn Button", "Your Turn")]
        [StringFieldDisplay("PracticeButton", "Practice Button", "Practice")]
        [StringFieldDisplay("StartButton", "Start Button", "Start")]
        [StringFieldDisplay("LoadingButton", "Loading Button", "Loading...")]
        [StringFieldDisplay("ReadyButton", "Ready Button", "Ready")]
        [StringFieldDisplay("DragButton", "Drag Button", "Drag")]
        [StringFieldDisplay("ContinueButton", "Continue Button", "Continue")]
        [StringFieldDisplay("QuitButton", "Quit Button", "Quit")]
        [StringFieldDisplay("ClearButton", "Clear Button", "Clear")]
        [StringFieldDisplay("StimulusNameBlocks", "Stimulus Name: Blocks", "Blocks")]
        [StringFieldDisplay("StimulusNameMonkeys", "Stimulus Name: Monkeys", "Monkeys")]
        [StringFieldDisplay("StimulusNameGophers", "Stimulus Name: Gophers", "Gophers")]
        [StringFieldDisplay("StimulusNameDogsMonkeys", "Stimulus Name: Dogs and Monkeys", "Dogs and Monkeys")]
        [StringFieldDisplay("StimulusNameDogsGophers", "Stimulus Name: Dogs and Gophers", "Dogs and Gophers")]
        [StringFieldDisplay("StimulusActionAppear", "Stimulus Action: Appear", "appear")]
        [StringFieldDisplay("StimulusActionChangeColor", "Stimulus Action: Change Color", "change color")]
        [StringFieldDisplay("SelectGophers", "Select Gophers", "Select Gophers")]
        [StringFieldDisplay("ClearGophers", "Clear Gophers", "Clear Gophers")]
        [StringFieldDisplay("SelectMonkeys", "Select Monkeys", "Select Monkeys")]
        [StringFieldDisplay("ClearMonkeys", "Clear Monkeys", "Clear Monkeys")]
        [StringFieldDisplay("SelectDogs", "Select Dogs", "Select Dogs")]
        [StringFieldDisplay("ClearDogs", "Clear Dogs", "Clear Dogs")]
        [StringFieldDisplay("TaskNameSimpleCorsi", "Task Name: Simple Corsi", "Simple Corsi")]
        [StringFieldDisplay("TaskNameComplexCorsi", "Task Name: Complex Corsi", "Complex Corsi")]
        [StringFieldDisplay("TaskNameSequencingCorsi", "Task Name: Sequencing Corsi", "Sequencing Corsi")]
        [StringFieldDisplay("ExplanationAssessment", "Explanation: Assessment", "Assessment")]
        [StringFieldDisplay("ExplanationNameReverse", "Explanation: Name Reverse", "Reverse")]
        [StringFieldDisplay("ExplanationOrderSame", "Explanation: Order Same", "same")]
        [StringFieldDisplay("ExplanationOrderReverse", "Explanation: Order Reverse", "reverse")]
        [MultiLineStringFieldDisplay("ExplanationComplexDesc", "Explanation: Complex Desc", "You will also have to perform a sorting task after the {NAME} {ACTION}. Drag the <color=yellow>monkey</color> to the <color=yellow>banana</color> or the <color=red>dog</color> to the <color=red>bone</color>. Make sure you get this right at least 85% of the time or you may have to retake the assessment.")]
        [MultiLineStringFieldDisplay("ExplanationSequencingDesc", "Explanation: Sequencing Desc", "The selection process will be split.\n Step 1: Select only the locations of the <b>{ANIMAL}</b> in the sequence first, then hit submit.\n Step 2: Select the locations of the <b>dogs</b> in the order they appeared in the sequence and hit submit again.")]
        [StringFieldDisplay("PracticeTitle", "Practice Title", "{ForwardOrReverse} {CorsiTaskName} Practice")]
        [MultiLineStringFieldDisplay("PracticeDesc", "Practice Desc", "You will see a sequence of {NAME} that {ACTION}. Watch closely, and after the sequence is finished, you should tap on the {NAME} in the <b>{ORDER}</b> order they {ACTION}.")]
        [StringFieldDisplay("PracticeAgain", "Practice Again", "It looks like there were a couple errors. Go ahead and try it again.")]
        [StringFieldDisplay("AssessmentTitle", "Assessment Title", "{ForwardOrReverse} {CorsiTaskName} Assessment")]
        [StringFieldDisplay("EndScreenTitle", "End Screen Title", "You're Done!")]
        [StringFieldDisplay("EndScreenDesc", "End Screen Desc", "You are finished with the {CorsiTaskName} task.")]
        [StringFieldDisplay("EndScreenAccuracy", "End Screen Accuracy", "Accuracy")]
        [StringFieldDisplay("EndScreenSpanLevel", "End Screen Span Level", "Span Level")]
        [StringFieldDisplay("WatchStimulusDesc", "Watch Stimulus Desc", "Watch {NAME}")]
        [StringFieldDisplay("YourTurnStimulusDesc", "Your Turn Stimulus Desc", "Select {NAME}")]
        [StringFieldDisplay("CorsiBlocksTitle", "Corsi Blocks Title", "Corsi Blocks")]
        [StringFieldDisplay("WaitForReadyToContinueTitle", "Wait For Ready to Continue Title", "Tap Ready")]
        public class ConfigurationOptions : CommonPropertyGroup, Stimuli.IBatteryStageConfiguration
        {
            // Fixed stage name returned for this configuration group.
            public string BatteryStageName { get { return "Corsi"; } }

            // Each DisplayInputField key matches one of the display attributes above the class,
            // tying the property to that editor field.
            [DisplayInputField("DoneButton")]
            public string DoneButton { get; set; }
            [DisplayInputField("WatchButton")]
            public string WatchButton { get; set; }
            [DisplayInputField("YourTurnButton")]
            public string YourTurnButton { get; set; }
            [DisplayInputField("PracticeButton")]
            public string PracticeButton { get; set; }
            [DisplayInputField("StartButton")]
            public string StartButton { get; set; }
            [DisplayInputField("LoadingButton")]
            public string LoadingButton { get; set; }
            [DisplayInputField("ReadyButton")]
            public string ReadyButton { get; set; }
            [DisplayInputField("DragButton")]
            public string DragButton { get; set; }
            [DisplayInputField("ContinueButton")]
            public string ContinueButton { get; set; }
            [DisplayInputField("QuitButton")]
            public string QuitButton { get; set; }
            [DisplayInputField("ClearButton")]
            public string ClearButton { get; set; }

            // Stimulus Name/Action
            [DisplayInputField("StimulusNameBlocks")]
            public string StimulusNameBlocks { get; set; }
            [DisplayInputField("StimulusNameMonkeys")]
            public string StimulusNameMonkeys { get; set; }
            [DisplayInputField("StimulusNameGophers")]
            public string StimulusNameGophers { get; set; }
            [DisplayInputField("StimulusNameDogsMonkeys")]
            public string StimulusNameDogsMonkeys { get; set; }
            [DisplayInputField("StimulusNameDogsGophers")]
            public string StimulusNameDogsGophers { get; set; }
            [DisplayInputField("StimulusActionAppear")]
            public string StimulusActionAppear { get; set; }
            [DisplayInputField("StimulusActionChangeColor")]
            public string StimulusActionChangeColor { get; set; }
            // Select per stimulus
            [DisplayInputField("SelectGophers")]
            public string SelectGophers { get; set; }
            [DisplayInputField("ClearGophers")]
            public string ClearGophers { get; set; }
            [DisplayInputField("SelectMonkeys")]
            public string SelectMonkeys { get; set; }
            [DisplayInputField("ClearMonkeys")]
            public string ClearMonkeys { get; set; }
            [DisplayInputField("SelectDogs")]
            public string SelectDogs { get; set; }
            [DisplayInputField("ClearDogs")]
            public string ClearDogs { get; set; }

            // Task Name
            [DisplayInputField("TaskNameSimpleCorsi")]
            public string TaskNameSimpleCorsi { get; set; }
            [DisplayInputField("TaskNameComplexCorsi")]
            public string TaskNameComplexCorsi { get; set; }
            [DisplayInputField("TaskNameSequencingCorsi")]
            public string TaskNameSequencingCorsi { get; set; }


            // Explanation
            [DisplayInputField("ExplanationAssessment")]
            public string ExplanationAssessment { get; set; }
            [DisplayInputField("ExplanationNameReverse")]
            public string ExplanationNameReverse { get; set; }
            [DisplayInputField("ExplanationOrderSame")]
            public string ExplanationOrderSame { get; set; }
            [DisplayInputField("ExplanationOrderReverse")]
            public string ExplanationOrderReverse { get; set; }
            // Template read by ExplanationEnter for ComplexCorsi, with {NAME}, {ACTION} and
            // {ANIMAL} replaced.
            [DisplayInputField("ExplanationComplexDesc")]
            public string ExplanationComplexDesc { get; set; }
            // Template read by ExplanationEnter for SequencingCorsi. Only {ANIMAL} is replaced.
            [DisplayInputField("ExplanationSequencingDesc")]
            public string ExplanationSequencingDesc { get; set; }

            // PracticeTitle and AssessmentTitle both get {ForwardOrReverse} and {CorsiTaskName}
            // replaced.
            [DisplayInputField("PracticeTitle")]
            public string PracticeTitle { get; set; }
            // Replaced in ExplanationEnter for {NAME}, {ACTION} and {ORDER}.
            [DisplayInputField("PracticeDesc")]
            public string PracticeDesc { get; set; }
            [DisplayInputField("PracticeAgain")]
            public string PracticeAgain { get; set; }
            [DisplayInputField("AssessmentTitle")]
            public string AssessmentTitle { get; set; }

            // End Screen
            [DisplayInputField("EndScreenTitle")]
            public string EndScreenTitle { get; set; }
            // EndEnter replaces {CorsiTaskName}, then adds the accuracy and span level lines when
            // ShowScore is set.
            [DisplayInputField("EndScreenDesc")]
            public string EndScreenDesc { get; set; }
            [DisplayInputField("EndScreenAccuracy")]
            public string EndScreenAccuracy { get; set; }
            [DisplayInputField("EndScreenSpanLevel")]
            public string EndScreenSpanLevel { get; set; }

            // Stim Panel
            [DisplayInputField("WatchStimulusDesc")]
            public string WatchStimulusDesc { get; set; }
            [DisplayInputField("YourTurnStimulusDesc")]
            public string YourTurnStimulusDesc { get; set; }
            [DisplayInputField("CorsiBlocksTitle")]
            public string CorsiBlocksTitle { get; set; }
            [DisplayInputField("WaitForReadyToContinueTitle")]
            public string WaitForReadyToContinueTitle { get; set; }
        }
    }
}
