/*
 * Runs a grid-based listening task. Each round builds an 8-by-4 board of hidden pipes, one cell
 * per number/color pair, and picks one not-yet-correct path cell as the spoken target and up to
 * two other cells as maskers. It then plays the stimulus and treats the tapped cell as the
 * response: that response is logged, fed to a binary-outcome adaptive algorithm, and rotates that
 * pipe. BeginTask resets all counters, builds the stimulus renderer and logs, then starts the
 * first round. Update polls sound loading and clip playback to move the ListenState machine on,
 * while the Listen, Solve and grid handlers move it on from input. SetState decides which controls
 * accept input in each state. Once the algorithm reports done, the task ends when the current
 * round completes.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using System.Linq;
using Stimuli;
using Stimuli.Pipes;
using Stimuli.SpatialRelease;
using RALNOFEN.Users;
using RALNOFEN.Audio;
using RALNOFEN.IO;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using RALNOFEN.Scripting;
using LightJson;
using System.Collections;
using RALNOFEN.Settings;
using SpatialReleaseStimulus = Stimuli.SpatialRelease.SpatialReleasePipesStimulus;

public class PipesTaskEngine : ModePanel
{
    /// <summary>
    /// Row order of the board: entry i gives the label text and tint for color row i, matching the
    /// color index returned by PipeGrid.SeparateIndex.
    /// </summary>
    private readonly ColorInfo[] colorInfo = new ColorInfo[]
    {
        new ColorInfo("Blue", new Color(0f, 0f, 0.8f, 1f)),
        new ColorInfo("Red", new Color(0.8f, 0f, 0f, 1f)),
        new ColorInfo("White", new Color(0.7f, 0.7f, 0.7f, 1f)),
        new ColorInfo("Green", new Color(0f, 0.8f, 0f, 1f)),
    };

    /// <summary>
    /// Indexed by (int)PipeType and filled in Awake. The unknown-pipe prefab is kept separately in
    /// ukPipe and used only for unrevealed cells.
    /// </summary>
    private readonly GameObject[] pipeTypePrefabs = new GameObject[6];

    [Header("Engine References")]
    [SerializeField] private RALNOFENClipPlayer clipPlayer = null;

    [Header("Task Elements")]
    [SerializeField] private GameObject gridPanel = null;
    [SerializeField] private Text scoreText = null;
    [SerializeField] private Button listenButton = null;
    [SerializeField] private Button solveButton = null;
    [SerializeField] private Button quitButton = null;

    [Header("Prefabs")]
    [SerializeField] private GameObject ukPipe = null;
    [SerializeField] private GameObject lrPipe = null;
    [SerializeField] private GameObject tbPipe = null;
    [SerializeField] private GameObject ltPipe = null;
    [SerializeField] private GameObject lbPipe = null;
    [SerializeField] private GameObject rtPipe = null;
    [SerializeField] private GameObject rbPipe = null;
    [SerializeField] private GameObject colorLabel = null;

    [Header("Textures")]
    [SerializeField] private Sprite filledHPipe = null;
    [SerializeField] private Sprite filledLPipe = null;

    [Header("Board Level Containers")]
    [SerializeField] private TextAsset[] boardLevelsCellCorrect = null;
    [SerializeField] private TextAsset[] boardLevelsCorrect = null;
    [SerializeField] private TextAsset[] boardLevelsCurrent = null;

    /// <summary>
    /// NUM_BUTTONS is 4 x 8 = 32 grid cells, and pipeButtons and pipeButtonEnabledColor are sized
    /// to it.
    /// </summary>
    private const int NUM_COLORS = 4;
    private const int NUM_VALUES = 8;
    private const int NUM_BUTTONS = NUM_COLORS * NUM_VALUES;
    /// <summary>
    /// RevealPipes counts an unrevealed path cell as this many presses, and the boost reveal spends
    /// this much of correctCount per revealed cell.
    /// </summary>
    private const int PATH_REVEAL_FACTOR = 2;

    /// <summary>
    /// Passed to stim.BuildSet on every trial, so each build uses this single-entry set.
    /// </summary>
    private readonly bool[]    trialSet         = new bool[] { true };

    /// <summary>
    /// Both times come from Epoch.Time and stay -1 until BeginTask and the first Listen press set
    /// them.
    /// </summary>
    private double taskStartTime = -1;
    private double presentationTime = -1;

    private string assessmentName = "";

    private GeneralPartLog trialLog;
    /// <summary>
    /// trialNum counts answered trials over the whole task, gridNum counts boards built, and
    /// gridTrialNum restarts at zero with each board.
    /// </summary>
    private int trialNum;
    private int gridNum;
    private int gridTrialNum;

    private Stimuli.AssessmentInfo assessment;
    private GlobalRuntimeContext scriptContext;

    private bool quitting;

    /// <summary>
    /// numClues counts Listen presses and numErrors counts wrong responses in the current round.
    /// UpdateScore subtracts both from the round score.
    /// </summary>
    private int numClues;
    private int numErrors;
    private int currentScore;
    /// <summary>
    /// Holds the sum of finished rounds. StartNewRound folds currentScore into it before resetting.
    /// </summary>
    private int previousRoundsScore;

    private ListenState listenState;

    private int roundCnt = 0;
    private int solvePressCount = 0;
    private int correctCount;
    /// <summary>
    /// Cell indices chosen by SetNextTrial for the target and the two maskers; -1 means no cell was
    /// chosen.
    /// </summary>
    private int correctButton = -1;
    private int incorrectButton0 = -1;
    private int incorrectButton1 = -1;
    /// <summary>
    /// Latched the first time algorithm.IsDone() is seen. From then on, Update calls FinishTask
    /// instead of StartNewRound when a round reaches Complete.
    /// </summary>
    private bool algorithmDone = false;
    /// <summary>
    /// Starts each round at half the starting score and drops by one for each response tap.
    /// SetState enables Solve only once it is zero or below.
    /// </summary>
    private int requiredHintsRemaining = -1;
    /// <summary>
    /// Set by RevealPipes to the press budget for the solve phase. Each tap in Solving uses one,
    /// and reaching zero fails the grid when the boost mechanic is off.
    /// </summary>
    private int solvePressesRemaining = -1;
    private bool enableExhaustiveLogging;

    private float gridPanelWidth;
    private float gridPanelHeight;
    private float buttonSize;

    private readonly List<Text> labelTexts = new List<Text>();
    private readonly Button[] pipeButtons = new Button[NUM_BUTTONS];
    private readonly Color[] pipeButtonEnabledColor = new Color[NUM_BUTTONS]; // Cached colors of the stimuli buttons for when they're not disabled... done this way so that we can keep custom colors if necessary since buttons are clones of the prefab

    /// <summary>
    /// MAX means no language has been read yet. BeginTask falls back to English if it stays MAX.
    /// </summary>
    private TalkerLanguage talkerLanguage = TalkerLanguage.MAX;

    private PipeGrid pipeGrid;
    private ICRMPipesTask crmPipesTask;
    private IBinaryOutcomeAlgorithm algorithm;

    private StimulusCollectionRenderer stim;
    private SpatialReleasePipesRenderer spatialReleaseStim;

    private IBGCStream stimulus;

    private class ColorInfo
    {
        public string Name { get; private set; }
        public Color Color { get; private set; }

        public ColorInfo(string name, Color color)
        {
            Name = name;
            Color = color;
        }
    }

    /// <summary>
    /// Typical round order: Initializing, then ReadyToPlay (via PlayAfterInitializing if Listen was
    /// pressed early), then Playing, then FinishedPlaying. A response sends it back to Initializing
    /// through SetNextTrial; Solve leads to Solving. ShowingFailedState or ShowingSolvedState leads
    /// to Complete on the next Solve press.
    /// </summary>
    private enum ListenState
    {
        Initializing = 0,
        PlayAfterInitializing,
        ReadyToPlay,
        Playing,
        FinishedPlaying,
        Solving,
        ShowingFailedState,
        ShowingSolvedState,
        Complete
    }

    #region Task Structure

    /// <summary>
    /// Fills the prefab table for the six pipe types and wires the three controls once for the life
    /// of the component. When player data is locked, the quit control is hidden so quitting is
    /// unavailable.
    /// </summary>
    private void Awake()
    {
        pipeTypePrefabs[(int)PipeType.LR] = lrPipe;
        pipeTypePrefabs[(int)PipeType.LT] = ltPipe;
        pipeTypePrefabs[(int)PipeType.LB] = lbPipe;
        pipeTypePrefabs[(int)PipeType.RT] = rtPipe;
        pipeTypePrefabs[(int)PipeType.RB] = rbPipe;
        pipeTypePrefabs[(int)PipeType.TB] = tbPipe;

        listenButton.onClick.AddListener(ListenPressed);
        solveButton.onClick.AddListener(SolvePressed);
        quitButton.onClick.AddListener(QuitPressed);

        enableExhaustiveLogging = BaseSettingsMenu.GetSettingBool("SpatialReleaseLogging");

        if (PlayerData.GlobalData.IsLocked)
        {
            quitButton.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Does nothing until BeginTask has built stim, and again after FocusLost clears it. While
    /// quitting is set, every frame goes to FinishTask.
    /// </summary>
    private void Update()
    {
        if (stim == null)
        {
            return;
        }

        if (quitting)
        {
            FinishTask();
            return;
        }

        switch (listenState)
        {
            case ListenState.Initializing:
            case ListenState.PlayAfterInitializing:
                // Waits for every clip to load. A load error shows a dialog and quits. Cached
                // exceptions leave the state unchanged, so loading keeps being rechecked.
                if (stim != null && stim.AllSoundsReady)
                {
                    if (!string.IsNullOrEmpty(stim.errorReport))
                    {
                        // Clips failed to load.
                        ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Stimulus Error", stim.errorReport);
                        stim.errorReport = null;
                        ConfirmQuit();
                    }
                    else if (stim.cachedExceptions.Count <= 0)
                    {
                        // Read before SetState overwrites listenState. A Listen press made while
                        // clips were loading is replayed here as soon as they are ready.
                        bool wasWaiting = listenState == ListenState.PlayAfterInitializing;
                        SetState(ListenState.ReadyToPlay);

                        if (wasWaiting)
                        {
                            ListenPressed();
                        }
                    }
                }

                break;

            case ListenState.Playing:
                if (!string.IsNullOrEmpty(stim.errorReport))
                {
                    // Clips failed to load.
                    ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Stimulus Error", stim.errorReport);
                    stim.errorReport = null;
                    ConfirmQuit();
                }
                else if (stim.cachedExceptions.Count <= 0 && !clipPlayer.IsPlaying)
                {
                    SetState(ListenState.FinishedPlaying);
                }
                break;

            case ListenState.Complete:
                if (!string.IsNullOrEmpty(stim.errorReport))
                {
                    // Clips failed to load.
                    ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Stimulus Error", stim.errorReport);
                    stim.errorReport = null;
                    ConfirmQuit();
                }
                else if (stim.cachedExceptions.Count <= 0 && stim.AllSoundsReady && !clipPlayer.IsPlaying)
                {
                    if (algorithmDone)
                    {
                        FinishTask();
                    }
                    else
                    {
                        StartNewRound();
                    }
                }
                break;
        }

    }

    /// <summary>
    /// Chooses the next target and maskers. Target candidates are path cells not yet Correct.
    /// Masker candidates are all other cells, so a masker never equals the target. For example,
    /// with 32 cells, a 7-cell path and 2 of those correct, 5 cells can be the target and 27 can be
    /// maskers. Unfilled choices pass MAX values to the renderer.
    /// </summary>
    private void SetNextTrial()
    {
        correctButton = -1;
        incorrectButton0 = -1;
        incorrectButton1 = -1;

        SelectionNumber cNum = SelectionNumber.MAX;
        SelectionColor cCol = SelectionColor.MAX;
        SelectionNumber iNum0 = SelectionNumber.MAX;
        SelectionColor iCol0 = SelectionColor.MAX;
        SelectionNumber iNum1 = SelectionNumber.MAX;
        SelectionColor iCol1 = SelectionColor.MAX;

        List<int> correctCandidates = Enumerable.Range(0, pipeGrid.CellCorrect.Length).Where(i => pipeGrid.CellCorrect[i] && pipeGrid.CellState[i] != PipeState.Correct).ToList();
        List<int> incorrectCandidates = Enumerable.Range(0, pipeGrid.CellCorrect.Length).Where(i => !pipeGrid.CellCorrect[i] || pipeGrid.CellState[i] == PipeState.Correct).ToList();

        if (correctCandidates.Count > 0)
        {
            int randomCorrectCandidate = UnityEngine.Random.Range(0, correctCandidates.Count);
            correctButton = correctCandidates[randomCorrectCandidate];

            (int num, int col) = pipeGrid.SeparateIndex(correctButton);
            cNum = (SelectionNumber)num;
            cCol = (SelectionColor)col;
        }

        if (incorrectCandidates.Count > 0)
        {
            int randomIncorrectCandidate = UnityEngine.Random.Range(0, incorrectCandidates.Count);
            incorrectButton0 = incorrectCandidates[randomIncorrectCandidate];
            // Removing the first masker from the pool keeps the second masker on a different cell.
            incorrectCandidates.RemoveAt(randomIncorrectCandidate);

            (int num, int col) = pipeGrid.SeparateIndex(incorrectButton0);
            iNum0 = (SelectionNumber)num;
            iCol0 = (SelectionColor)col;
        }

        if (incorrectCandidates.Count > 0)
        {
            int randomIncorrectCandidate = UnityEngine.Random.Range(0, incorrectCandidates.Count);
            incorrectButton1 = incorrectCandidates[randomIncorrectCandidate];

            (int num, int col) = pipeGrid.SeparateIndex(incorrectButton1);
            iNum1 = (SelectionNumber)num;
            iCol1 = (SelectionColor)col;
        }

        Debug.Log(string.Format("Correct: {0}, {1}", cNum, cCol));
        Debug.Log(string.Format("Incorrect 0: {0}, {1}", iNum0, iCol0));
        Debug.Log(string.Format("Incorrect 1: {0}, {1}", iNum1, iCol1));

        spatialReleaseStim.SetTrialInfo(cNum, cCol, iNum0, iCol0, iNum1, iCol1);

        // Rebuilding the set reloads the audio. The state therefore returns to Initializing and
        // Update waits for AllSoundsReady before Listen can play.
        stim.BuildSet(trialSet);
        SetState(ListenState.Initializing);

        if (enableExhaustiveLogging)
        {
            SpatialReleaseLogManager.LogPipesTrialStimuli(
                 startTime: Epoch.Time,
                 trial: trialNum,
                 grid: gridNum,
                 gridTrial: gridTrialNum,
                 targetTrackInfo: spatialReleaseStim.GetTargetTrackInfo().Serialize(),
                 maskerATrackInfo: spatialReleaseStim.GetTargetMaskerAInfo().Serialize(),
                 maskerBTrackInfo: spatialReleaseStim.GetTargetMaskerBInfo().Serialize(),
                 targetLevels: spatialReleaseStim.GetTargetLevels(),
                 maskerALevels: spatialReleaseStim.GetMaskerALevels(),
                 maskerBLevels: spatialReleaseStim.GetMaskerBLevels(),
                 targetSpatialOffset: spatialReleaseStim.GetTargetSpatialOffset(),
                 maskerASpatialOffset: spatialReleaseStim.GetMaskerASpatialOffset(),
                 maskerBSpatialOffset: spatialReleaseStim.GetMaskerBSpatialOffset(),
                 stimulusParameterLog: assessment.GetLoggedParameters(),
                 metaData: algorithm.GetTrialMetaData());
        }
    }

    /// <summary>
    /// While clips are still loading, the press is remembered as PlayAfterInitializing; in any
    /// other state except ReadyToPlay it is ignored. Each play counts as a clue, so every Listen
    /// press lowers the round score by one.
    /// </summary>
    private void ListenPressed()
    {
        if (listenState == ListenState.Initializing)
        {
            SetState(ListenState.PlayAfterInitializing);
        }
        else if (listenState == ListenState.ReadyToPlay)
        {
            presentationTime = Epoch.Time;

            stimulus = stim.GetClips().First();
            clipPlayer.PlayStream(stimulus, loop: false);

            if (enableExhaustiveLogging)
            {
                SpatialReleaseLogManager.LogPipesListenPressed(startTime: Epoch.Time);
            }
            numClues++;
            UpdateScore();

            SetState(ListenState.Playing);
        }
    }

    /// <summary>
    /// Does two jobs. While a result is shown (when the label reads "Next Level") it ends the round
    /// via Complete. In ReadyToPlay it starts the solve phase.
    /// </summary>
    private void SolvePressed()
    {
        if (listenState == ListenState.ShowingFailedState ||
            listenState == ListenState.ShowingSolvedState)
        {
            SetState(ListenState.Complete);
        }
        else if (listenState == ListenState.ReadyToPlay)
        {
            StartCoroutine(RevealPipes());
        }
    }

    /// <summary>
    /// Tallies the presses needed to turn every path cell correct, following the click order in
    /// PipeButtonClicked for bent pipes: Unrevealed and Rotated180 need 2, Rotated90 needs 1,
    /// Rotated270 needs 3. With the boost mechanic, unrevealed path cells are also shown as correct
    /// while the budget correctCntIndex is zero or more. Each reveal spends 2, so a correctCount of
    /// 3 reveals two cells (at 3 and at 1).
    /// </summary>
    private IEnumerator RevealPipes()
    {
        bool enableBoost = crmPipesTask.EnableBoostMechanic();
        int numMovesRequred = 0;
        int correctCntIndex = this.correctCount;
        for (int i = 0; i < pipeGrid.CellCorrect.Length; i++)
        {
            if (pipeGrid.CellCorrect[i])
            {
                switch (pipeGrid.CellState[i])
                {
                    case PipeState.Unrevealed:
                        numMovesRequred += PATH_REVEAL_FACTOR;
                        if (enableBoost)
                        {
                            if (correctCntIndex >= 0)
                            {
                                pipeGrid.CellState[i] = PipeState.Correct;
                                // Waiting on each reveal shows the revealed pipes one after
                                // another, separated by RevealTimeDelay.
                                yield return StartCoroutine(RevealPipesDelay(i));
                            }
                            correctCntIndex -= PATH_REVEAL_FACTOR;
                        }
                        break;

                    case PipeState.Rotated90:
                        numMovesRequred++;
                        break;

                    case PipeState.Rotated180:
                        numMovesRequred += PATH_REVEAL_FACTOR;
                        break;

                    case PipeState.Rotated270:
                        numMovesRequred += 3;
                        break;

                    default:
                        break;
                }
            }
        }

        // Allows four presses above the tallied minimum. For example, three unrevealed cells and
        // one Rotated90 cell give 7 + 4 = 11.
        solvePressesRemaining = numMovesRequred + 4;

        solvePressCount = 0;

        if (crmPipesTask.EnableBoostMechanic() && enableExhaustiveLogging)
        {
            SpatialReleaseLogManager.LogPipesBoostPressed(Epoch.Time);
            SpatialReleaseLogManager.LogPipesNewGrid(Epoch.Time,
                                                    pipeGrid.CorrectGridJson,
                                                    pipeGrid.CellCorrectJson);
        }
        LogTrial("SolvePressed", new JsonObject()
                                 .Add("MaxSolveInputs", (double?)solvePressesRemaining));
        SetState(ListenState.Solving);
        yield return null;
    }

    /// <summary>
    /// Replaces the cell's button with the prefab for its rotated pipe type, then pauses so the
    /// caller's loop spaces out the reveals.
    /// </summary>
    private IEnumerator RevealPipesDelay(int pipeIndex)
    {
        Destroy(pipeButtons[pipeIndex].gameObject);
        pipeButtons[pipeIndex] = null;

        PipeType pipeType = PipeGrid.RotatePipe(pipeGrid.CorrectGrid[pipeIndex], pipeGrid.CellState[pipeIndex]);
        pipeGrid.CurrentGrid[pipeIndex] = pipeType;
        CreateButton(pipeIndex, pipeTypePrefabs[(int)pipeType]);

        yield return new WaitForSeconds(crmPipesTask.RevealTimeDelay());
    }

    /// <summary>
    /// Quitting starts only on a Yes answer; No leaves the task running.
    /// </summary>
    private void QuitPressed()
    {
        ModalDialog.ShowSimpleModal(ModalDialog.Mode.YesNo, "Confirm Quit", "Are you sure you want to quit?", response =>
        {
            switch (response)
            {
                case ModalDialog.Response.Yes:
                    ConfirmQuit();
                    break;
                case ModalDialog.Response.No:
                    break;
                default:
                    Debug.LogError(string.Format("Unexpected ModalDialog.Response: {0}", response));
                    break;
            }
        });
    }

    /// <summary>
    /// Stops playback and raises the flag. The task is actually closed by Update calling FinishTask
    /// on a later frame.
    /// </summary>
    private void ConfirmQuit()
    {
        clipPlayer.Stop(false);
        quitting = true;
    }

    /// <summary>
    /// Resets every counter, then clones the assessment and initializes its parameters before
    /// reading the task configuration and building the stimulus. If the configuration is not a
    /// pipes task, a dialog advances the battery and stim stays null, so Update stays idle.
    /// </summary>
    public void BeginTask(AssessmentInfo assessmentInfo, GlobalRuntimeContext scriptContext)
    {
        this.scriptContext = scriptContext;

        quitting = false;

        numClues = 0;
        numErrors = 0;

        currentScore = 0;
        previousRoundsScore = 0;
        listenState = ListenState.Initializing;
        incorrectButton0 = -1;
        incorrectButton1 = -1;
        requiredHintsRemaining = -1;
        solvePressesRemaining = -1;
        algorithmDone = false;
        trialNum = 0;
        gridNum = 0;
        gridTrialNum = 0;
        correctCount = 0;
        roundCnt = 0;

        SetButtonInteractable(listenButton, false);
        SetButtonInteractable(solveButton, false);

        assessment = assessmentInfo.Clone();
        assessment.InitializeParameters(scriptContext);

        crmPipesTask = assessment.TaskConfiguration as ICRMPipesTask;

        if (enableExhaustiveLogging)
        {
            SpatialReleaseLogManager.ClearAllLogs();
        }

        if (crmPipesTask == null)
        {
            ModalDialog.ShowSimpleModal(ModalDialog.Mode.OK, "Unknown Failure", "PipesTaskEngine received inappropriate Stimulus type.  Report to developer.", _ => BatteryManager.AdvanceBatteryStage());
            return;
        }

        // Takes the talker language from the first spatial-release stimulus in the collection.
        foreach (StimulusBase s in assessment.StimulusCollection.Stimuli)
        {
            if (s is SpatialReleaseStimulus sr)
            {
                talkerLanguage = sr.TargetProperties.GetTalkerLanguage();
                break;
            }
        }

        if (talkerLanguage == TalkerLanguage.MAX)
        {
            Debug.LogError("No SpatialReleaseStimulus found");
            talkerLanguage = TalkerLanguage.English;
        }

        stim = assessment.StimulusCollection.ConstructSound();
        spatialReleaseStim = stim.GetSRPipesRenderer();

        assessment.InitializeScripts(scriptContext);

        algorithm = crmPipesTask.GetAlgorithm();
        algorithm.Initialize(0.03125);
        assessment.InitializeAssessment();

        // Forces layout so the grid panel's rect has its real size before cells are measured.
        // buttonSize is min(width/8, height/5), where the fifth row holds the number labels. An
        // 800x400 panel gives min(100, 80) = 80.
        Canvas.ForceUpdateCanvases();
        RectTransform gridRect = gridPanel.GetComponent<RectTransform>();

        gridPanelWidth = gridRect.rect.width;
        gridPanelHeight = gridRect.rect.height;
        buttonSize = Mathf.Min(gridPanelWidth / NUM_VALUES, gridPanelHeight / (NUM_COLORS + 1));

        taskStartTime = Epoch.Time;

        assessmentName = assessment.Name;
        if (string.IsNullOrEmpty(assessmentName))
        {
            // A nameless assessment is named from its stimulus titles, then cleaned for use as a
            // file name.
            assessmentName = "CustomPipes_" + string.Join("_", assessment.StimulusCollection.Stimuli.Select(x => x.ItemTitle));
        }
        assessmentName = FilePath.SanitizeForFilename(assessmentName, replacement: ' ', defaultValue: "CustomPipesAssessment");

        trialLog = LogManager.CreateNewAssessmentLogFile(assessmentName, TaskType.CRMPipes, assessment, scriptContext.Serialize());
        if (enableExhaustiveLogging)
        {
            SpatialReleaseLogManager.CreateNewAssessmentLogFile(Epoch.Time, assessmentName, TaskType.CRMPipes, assessment, scriptContext.Serialize());
            SpatialReleaseLogManager.LogPipesStartTaskDate(DateTime.Now.ToString(), logTime: Epoch.Time);
        }
        StartNewRound();

        SetNextTrial();
    }

    /// <summary>
    /// Starts a board. It adds the finished round's score to the running total, resets per-round
    /// counters, and clears old objects. It then rebuilds the four color labels, the eight number
    /// labels, a fresh PipeGrid and 32 unknown-pipe buttons.
    /// </summary>
    private void StartNewRound()
    {
        solveButton.GetComponentInChildren<Text>().text = "Solve";
        previousRoundsScore += currentScore;
        currentScore = 0;
        numClues = 0;
        numErrors = 0;
        correctCount = 0;
        roundCnt++;
        CleanupButtons();

        // The color labels are created first after CleanupButtons empties labelTexts, so indices 0
        // to 3 are the color labels. Applying their smallest best-fit size to all four keeps the
        // row names at one font size.
        int minSize = 256; // arbitrarily large enough minimum to make sure it's overridden before used
        for (int i = 0; i < NUM_COLORS; ++i)
        {
            CreateLabel(valueIndex: -1, colorIndex: i, prefab: colorLabel);
            minSize = Math.Min(minSize, labelTexts[i].resizeTextMaxSize);
        }

        for (int i = 0; i < NUM_COLORS; ++i)
        {
            labelTexts[i].resizeTextMaxSize = minSize; // enforce uniform font size
        }

        for (int i = 0; i < NUM_VALUES; ++i)
        {
            CreateLabel(valueIndex: i, colorIndex: NUM_COLORS, prefab: colorLabel);
        }

        CreatePipeGrid();

        for (int i = 0; i < NUM_BUTTONS; ++i)
        {
            CreateButton(i, prefab: ukPipe);
        }

        UpdateScore();

        // With no clues or errors yet, the score is twice the path length, so the required hints
        // equal the path length: a 7-cell path gives a score of 14 and 7 required hints.
        requiredHintsRemaining = currentScore / 2;

        LogTrial("NewGrid", new JsonObject()
                 .Add("SolvedGrid", pipeGrid.CorrectGridJson)
                 .Add("Correct", pipeGrid.CellCorrectJson));

        if (enableExhaustiveLogging)
        {
            SpatialReleaseLogManager.LogPipesStartNewGrid(Epoch.Time,
                                                        pipeGrid.CorrectGridJson,
                                                        pipeGrid.CellCorrectJson);
        }

        // Incremented after the NewGrid log, so trials on this board log the new value.
        gridNum++;
        gridTrialNum = 0;

        SetNextTrial();
    }

    /// <summary>
    /// Writes the assessment outputs and run log, then saves player data. A quit resets the flag so
    /// Update stops calling back here, and aborts the battery; otherwise the battery moves to its
    /// next stage.
    /// </summary>
    private void FinishTask()
    {
        JsonArray results = assessment.PopulateOutputs(scriptContext);

        LogManager.LogAssessment(assessmentName, taskStartTime, results, scriptContext.Serialize());

        if (enableExhaustiveLogging)
        {
            SpatialReleaseLogManager.LogPipesNewGrid(Epoch.Time,
                                                    pipeGrid.CorrectGridJson,
                                                    pipeGrid.CellCorrectJson);
            SpatialReleaseLogManager.LogPipesFinishRunDate(DateTime.Now.ToString(), logTime: Epoch.Time);
        }

        PlayerData.Save();

        if (quitting)
        {
            quitting = false;
            BatteryManager.AbortBattery(isPrevMenu: true); // Note: Not an up-to-date record of whether user chose to quit mid-battery vs from the list menu
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }
    }

    /// <summary>
    /// A valueIndex of -1 makes a color name in the left column of row colorIndex. A colorIndex of
    /// NUM_COLORS makes a number label in the bottom row.
    /// </summary>
    private void CreateLabel(int valueIndex, int colorIndex, GameObject prefab)
    {
        GameObject buttonObj = Instantiate(prefab, gridPanel.transform, false);
        Text textObj = buttonObj.GetComponent<Text>();
        labelTexts.Add(textObj);
        SetRectTransform(buttonObj, colorIndex, valueIndex);

        if (colorIndex >= 0 && colorIndex < NUM_COLORS)
        {
            textObj.color = colorInfo[colorIndex].Color;
            textObj.text = colorInfo[colorIndex].Name.ToUpperInvariant();
            textObj.alignment = TextAnchor.MiddleLeft;
            textObj.fontSize = 55; // Subjectively, this writes the largest text that seems appropriate inside a single grid value cell
            // The generator is filled at scale factor 1 in the label's own rect to read the
            // best-fit font size. That size becomes the label's resize limit, which StartNewRound
            // then evens out across all four labels.
            textObj.cachedTextGenerator.Invalidate();
            Vector2 extents = textObj.GetComponent<RectTransform>().rect.size;
            var settings = textObj.GetGenerationSettings(extents);
            settings.scaleFactor = 1;
            textObj.cachedTextGenerator.Populate(textObj.text, settings);
            textObj.resizeTextMaxSize = textObj.cachedTextGenerator.fontSizeUsedForBestFit;
        }
        else
        {
            textObj.color = Color.white;
            textObj.text = (valueIndex + 1).ToString();
            textObj.alignment = TextAnchor.UpperCenter;
            textObj.fontSize = 128; // Subjectively, this writes the largest text that seems appropriate inside a single grid value cell
        }
    }

    /// <summary>
    /// gridId is the zero-based round. With 6 level assets, numLevelsHigh is 3. Round 2 loads index
    /// 1 for Colocated and index 4 for the other preset type. Simple boards, and every round from 4
    /// on, are generated at random.
    /// </summary>
    private void CreatePipeGrid()
    {
        int numLevelsHigh = boardLevelsCellCorrect.Length / 2;
        int gridId = roundCnt - 1;
        BoardGenerationType btype = crmPipesTask.BoardGenerationType;

        if (btype == BoardGenerationType.Simple || gridId >= numLevelsHigh)
        {
            // Generate a random trial
            pipeGrid = new PipeGrid(NUM_VALUES, NUM_COLORS);
        }
        else
        {
            int gridIndex = btype == BoardGenerationType.Colocated ? gridId : numLevelsHigh + gridId;
            pipeGrid = new PipeGrid(NUM_VALUES, NUM_COLORS, boardLevelsCellCorrect[gridIndex].text, boardLevelsCorrect[gridIndex].text, boardLevelsCurrent[gridIndex].text);
        }
    }

    /// <summary>
    /// Puts a new button at the cell's position. Unknown pipes are tinted grey and known pipes
    /// white, and that tint is cached so SetGridInteractable can restore it. The number text is
    /// hidden. The listener captures the cell index for PipeButtonClicked.
    /// </summary>
    private void CreateButton(int buttonIndex, GameObject prefab)
    {
        (int valueIndex, int colorIndex) = pipeGrid.SeparateIndex(buttonIndex);

        GameObject buttonObj = Instantiate(prefab, gridPanel.transform, false);
        Button button = buttonObj.GetComponent<Button>();
        pipeButtons[buttonIndex] = button;

        SetRectTransform(buttonObj, colorIndex, valueIndex);

        Image i = buttonObj.GetComponent<Image>();
        i.color = prefab == ukPipe ? new Color(0.7f, 0.7f, 0.7f, 1f) : Color.white;
        pipeButtonEnabledColor[buttonIndex] = i.color;

        ColorBlock colors = button.colors;
        colors.disabledColor = new Color(0.8f, 0.8f, 0.8f, 1f);
        button.colors = colors;

        Text text = buttonObj.GetComponentInChildren<Text>();
        text.color = Color.white;
        text.text = (valueIndex + 1).ToString();
        text.enabled = false;

        button.onClick.AddListener(() => PipeButtonClicked(buttonIndex));
    }

    /// <summary>
    /// A cell sits at x = size*(value+0.5) and y = size*((4-color)+0.5), relative to the prefab's
    /// anchor. With size 80, cell (value 0, color 0) is at (40, 360), and the number row (color 4)
    /// is at y = 40. Color labels (value -1) are two cells wide and centered one cell left of the
    /// grid.
    /// </summary>
    private void SetRectTransform(GameObject obj, int color, int value)
    {
        RectTransform rt = obj.GetComponent<RectTransform>();

        if (value == -1)
        {
            rt.sizeDelta = new Vector2(2 * buttonSize, buttonSize);
            rt.anchoredPosition = new Vector2(-buttonSize, buttonSize * ((NUM_COLORS - color) + 0.5f));
        }
        else
        {
            rt.sizeDelta = new Vector2(buttonSize, buttonSize);
            rt.anchoredPosition = new Vector2(buttonSize * (value + 0.5f), buttonSize * ((NUM_COLORS - color) + 0.5f));
        }
    }

    /// <summary>
    /// Destroys all labels and every grid button, skipping empty slots, so a board can be rebuilt
    /// without leftovers.
    /// </summary>
    private void CleanupButtons()
    {
        foreach (Text label in labelTexts)
        {
            Destroy(label.gameObject);
        }

        labelTexts.Clear();

        for (int i = 0; i < NUM_BUTTONS; ++i)
        {
            if (pipeButtons[i] != null)
            {
                Destroy(pipeButtons[i].gameObject);
                pipeButtons[i] = null;
            }
        }
    }

    /// <summary>
    /// Accepts taps only after playback (a response) or during Solving. A response is logged as a
    /// trial, scored, and submitted to the algorithm. A solve tap uses one press of the budget.
    /// Either way the cell advances one rotation step, its button is rebuilt, and the board is
    /// checked for completion.
    /// </summary>
    private void PipeButtonClicked(int buttonIndex)
    {
        if (listenState != ListenState.FinishedPlaying && listenState != ListenState.Solving)
        {
            return;
        }

        bool isSolving = listenState == ListenState.Solving;
        if (isSolving)
        {
            solvePressesRemaining--;
            solvePressCount++;
        }
        else if (requiredHintsRemaining > 0)
        {
            requiredHintsRemaining--;
        }

        Destroy(pipeButtons[buttonIndex].gameObject);
        pipeButtons[buttonIndex] = null;

        (int val, int col) = pipeGrid.SeparateIndex(buttonIndex);
        SelectionNumber num = (SelectionNumber)val;
        SelectionColor color = (SelectionColor)col;

        bool correct = false;
        if (listenState == ListenState.FinishedPlaying)
        {
            // correctButton is -1 when no unrevealed path cell was left to target. The tap then
            // rotates the pipe without counting as a trial.
            if (correctButton != -1)
            {
                bool isCorrect = buttonIndex == correctButton;

                SpatialReleaseTrackInfo targetInfo = spatialReleaseStim.GetTargetTrackInfo();
                SpatialReleaseTrackInfo maskerAInfo = spatialReleaseStim.GetTargetMaskerAInfo();
                SpatialReleaseTrackInfo maskerBInfo = spatialReleaseStim.GetTargetMaskerBInfo();


                LogTrial("Trial",
                new JsonObject()
                    .Add("Trial", (double?)trialNum)
                    .Add("Grid", (double?)gridNum)
                    .Add("GridTrial", (double?)gridTrialNum)
                    .Add("TargetColor", targetInfo.color.ToLogString(talkerLanguage))
                    .Add("TargetNumber", targetInfo.number.ToString())
                    .Add("MaskerAColor", maskerAInfo.color.ToLogString(talkerLanguage))
                    .Add("MaskerANumber", maskerAInfo.number.ToString())
                    .Add("MaskerBColor", maskerBInfo.color.ToLogString(talkerLanguage))
                    .Add("MaskerBNumber", maskerBInfo.number.ToString())
                    .Add("ResponseColor", color.ToLogString(talkerLanguage))
                    .Add("ResponseNumber", num.ToString())
                    .Add("CorrectResponse", isCorrect)
                    .Add("PresentationTime", (double?)presentationTime)
                    .Add("ResponseTime", Epoch.Time)
                    .Add("Parameters", assessment.GetLoggedParameters())
                    .Add("AlgorithmMetaData", algorithm.GetTrialMetaData())
                    .Add("TargetInfo", targetInfo.Serialize())
                    .Add("MaskerAInfo", maskerAInfo.Serialize())
                    .Add("MaskerBInfo", maskerBInfo.Serialize()));

                if (enableExhaustiveLogging)
                {
                    SpatialReleaseLogManager.LogPipesTrial(
                        time: Epoch.Time,
                        trial: trialNum,
                        grid: gridNum,
                        gridTrial: gridTrialNum,
                        responseColor: color,
                        responseNumber: num,
                        correctResponse: isCorrect,
                        responseTime: Epoch.Time,
                        presentationTime: presentationTime,
                        stimulusParameterLog: assessment.GetLoggedParameters(),
                        metaData: algorithm.GetTrialMetaData());
                }

                correct = isCorrect;

                algorithm.SubmitTrialResult(isCorrect);

                trialNum += 1;
                gridTrialNum += 1;

                // The algorithm's completion is logged once with the threshold outputs, but the
                // current round carries on until it reaches Complete.
                if (!algorithmDone && algorithm.IsDone())
                {
                    Debug.Log("Algorithm done!");

                    JsonArray thresholdResults = assessment.PopulateOutputs(scriptContext);
                    LogTrial("AlgorithmComplete", new JsonObject().Add("Thresholds", thresholdResults));
                    if (enableExhaustiveLogging)
                    {
                        SpatialReleaseLogManager.LogPipesAlgorithmComplete(thresholdResults);
                    }

                    algorithmDone = true;
                }

                if (!isCorrect)
                {
                    numErrors++;
                    UpdateScore();
                }
                else
                {
                    correctCount++;
                }

                correctButton = -1;
            }

            incorrectButton0 = -1;
            incorrectButton1 = -1;
        }
        else if (listenState == ListenState.Solving)
        {
            LogTrial("SolveInput",
                     new JsonObject()
                     .Add("SolveCount", (double?)solvePressCount)
                     .Add("ResponseColor", color.ToLogString(talkerLanguage))
                     .Add("ResponseNumber", num.ToString()));
        }

        // Special case: When we rotate a stright vertical or horizontal pipe to the full wrongness of its initial state, we have to skip over the other way of being wrong.
        bool ldPipe = pipeGrid.CorrectGrid[buttonIndex] == PipeType.LR || pipeGrid.CorrectGrid[buttonIndex] == PipeType.TB;
        // Rotation order: Unrevealed goes to Rotated90, then Correct. Rotated180 goes to
        // Rotated90, or straight to Correct on a correct response. Rotated270 goes to Rotated180,
        // but straight pipes and correct responses jump to Correct. A Correct cell turns back to
        // Rotated90 for straight pipes and to Rotated270 otherwise.
        switch (pipeGrid.CellState[buttonIndex])
        {
            case PipeState.Unrevealed: pipeGrid.CellState[buttonIndex] = PipeState.Rotated90; break;
            case PipeState.Rotated180: pipeGrid.CellState[buttonIndex] = correct ? PipeState.Correct : PipeState.Rotated90; break;
            case PipeState.Rotated90: pipeGrid.CellState[buttonIndex] = PipeState.Correct; break;
            case PipeState.Rotated270: pipeGrid.CellState[buttonIndex] = correct || ldPipe ? PipeState.Correct : PipeState.Rotated180; break;
            case PipeState.Correct:
                {
                    if (correct)
                    {
                        Debug.LogError("Hint was to press an already correct button!");
                    }

                    pipeGrid.CellState[buttonIndex] = ldPipe ? PipeState.Rotated90 : PipeState.Rotated270;
                    break;
                }
        }

        PipeType pipeType = PipeGrid.RotatePipe(pipeGrid.CorrectGrid[buttonIndex], pipeGrid.CellState[buttonIndex]);
        pipeGrid.CurrentGrid[buttonIndex] = pipeType;
        CreateButton(buttonIndex, pipeTypePrefabs[(int)pipeType]);

        // When the path is connected, each path cell gets the filled sprite for its bent or
        // straight shape.
        bool gridCompleted = pipeGrid.IsGridComplete(out List<int> highPathIndices);
        bool showCompleted = false;
        bool showFailed = false;

        if (gridCompleted && highPathIndices != null)
        {
            foreach (int button in highPathIndices)
            {
                switch (pipeGrid.CurrentGrid[button])
                {
                    case PipeType.LT:
                    case PipeType.LB:
                    case PipeType.RT:
                    case PipeType.RB:
                        pipeButtons[button].GetComponentInChildren<Image>().sprite = filledLPipe;
                        break;

                    case PipeType.LR:
                    case PipeType.TB:
                        pipeButtons[button].GetComponentInChildren<Image>().sprite = filledHPipe;
                        break;
                }
            }
            showCompleted = true;
        }
        else if (isSolving && solvePressesRemaining <= 0 && !crmPipesTask.EnableBoostMechanic())
        {
            currentScore = 0;
            showFailed = true;
            showCompleted = true;
        }
        else if (!isSolving)
        {
            SetNextTrial();
        }

        if (showCompleted)
        {
            LogTrial("GridComplete", new JsonObject().Add("GridSolved", !showFailed));
            if (enableExhaustiveLogging)
            {
                SpatialReleaseLogManager.LogPipesGridComplete(Epoch.Time, !showFailed);
                SpatialReleaseLogManager.LogPipesFinishRoundDate(DateTime.Now.ToString(), logTime: Epoch.Time);
            }

            // Switching the Solve label to "Next Level" pairs with SolvePressed, which moves these
            // two result states on to Complete.
            SetState(showFailed ? ListenState.ShowingFailedState : ListenState.ShowingSolvedState);
            solveButton.GetComponentInChildren<Text>().text = "Next Level";
        }
    }

    /// <summary>
    /// Round score is twice the path length minus clues and errors, floored at zero. A 7-cell path
    /// with 3 clues and 2 errors gives 14 - 5 = 9. The display adds earlier rounds and pads to two
    /// digits.
    /// </summary>
    private void UpdateScore()
    {
        currentScore = Math.Max(0, pipeGrid.CorrectPathLength * 2 - numClues - numErrors);

        if (scoreText != null)
        {
            scoreText.text = string.Format("{0:00}", previousRoundsScore + currentScore);
        }
    }

    // Set up the button states for the sub-state.
    private void SetState(ListenState newState)
    {
        if (listenState == newState)
        {
            return;
        }

        bool listenInteractable = false;
        bool solveInteractable = false;
        bool gridInteractable = false;
        Color? overrideColor = null;

        switch (newState)
        {
            case ListenState.ReadyToPlay:
                // With the boost mechanic, Listen works only while hints are still required; Solve
                // opens once they are used up.
                listenInteractable = crmPipesTask.EnableBoostMechanic() ? requiredHintsRemaining > 0 : true;
                solveInteractable = requiredHintsRemaining <= 0;
                break;
            case ListenState.FinishedPlaying:
            case ListenState.Solving:
                gridInteractable = true;
                break;
            case ListenState.ShowingFailedState:
                solveInteractable = true;
                overrideColor = Color.red;
                break;
            case ListenState.ShowingSolvedState:
                solveInteractable = true;
                break;
        }

        SetButtonInteractable(listenButton, listenInteractable);
        SetButtonInteractable(solveButton, solveInteractable);
        SetGridInteractable(gridInteractable, overrideColor);

        listenState = newState;
    }

    /// <summary>
    /// Also greys the caption, so disabled buttons look disabled even though their image tint is
    /// handled elsewhere.
    /// </summary>
    private void SetButtonInteractable(Button button, bool interactable)
    {
        if (button.interactable != interactable)
        {
            button.interactable = interactable;
            button.GetComponentInChildren<Text>().color = interactable ? Color.white : Color.grey;
        }
    }

    /// <summary>
    /// Expects every grid slot to hold a button. A red override tints the whole board on a failed
    /// grid; otherwise each cell gets back its cached tint.
    /// </summary>
    private void SetGridInteractable(bool interactable, Color? overrideColor)
    {
        for (int i = 0; i < pipeButtons.Length; ++i)
        {
            Button button = pipeButtons[i];
            button.interactable = interactable;
            button.GetComponent<Image>().color = overrideColor ?? pipeButtonEnabledColor[i];
        }
    }
    #endregion

    #region Logging

    /// <summary>
    /// Every entry starts with EventType and Timestamp, then the given fields are copied in. A
    /// field with either of those names overwrites it.
    /// </summary>
    private void LogTrial(string eventType, JsonObject jsonData)
    {
        JsonObject logMsg = new JsonObject()
            .Add("EventType", eventType)
            .Add("Timestamp", Epoch.Time);

        foreach (KeyValuePair<string, JsonValue> entry in jsonData)
        {
            logMsg[entry.Key] = entry.Value;
        }
        trialLog.LogJsonObject(logMsg);
    }

    #endregion

    #region Cleanup

    public override void FocusAcquired() { }

    /// <summary>
    /// Destroys the board, clears both clip players and the assessment, and drops references.
    /// Setting stim to null makes Update idle until BeginTask runs again.
    /// </summary>
    public override void FocusLost()
    {
        CleanupButtons();
        clipPlayer.Clear();
        Stimuli.PreBuiltNoise.ContinuousClipPlayer.Clear();
        assessment.Cleanup();

        // Release everything
        trialLog = null;
        stimulus = null;

        stim = null;

        assessment = null;

        algorithm = null;
        crmPipesTask = null;
    }

    #endregion
}
