/*
 * Runs a reading speed task that splits a story into chunks of up to three words and shows one
 * chunk per Next press. After each press the Next button stays disabled until the stage's Delay
 * has passed, and Update re-enables it. Each shown chunk, the start and the end go to a per-task
 * event log, and reaction times are collected from the second chunk on. Setup must run before
 * BeginTask, which serializes the script context. A finish, a confirmed quit or a tutorial
 * "EndTask" event leads to FinishTask, which writes words per minute and reaction time statistics
 * to the battery log, then advances or aborts the battery.
 */
using System.Collections.Generic;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using RALNOFEN.Audio;
using RALNOFEN.Users;
using RALNOFEN.Utility;
using RALNOFEN.Study;
using RALNOFEN.UI.Panels;
using RALNOFEN.Localization;
using RALNOFEN.Parameters;
using RALNOFEN.UI.Dialogs;
using RALNOFEN.Scripting;
using Random = UnityEngine.Random;
using RALNOFEN.Debugging;
using Debug = UnityEngine.Debug;
using RALNOFEN.Analysis;
using LightJson;
using RALNOFEN.Media.Video;
using RALNOFEN.IO;
using CoreSequence;
using JALVOTIA.Core;
using Stimuli;

/// <summary>
/// The 'engine' of the Reading Speed task.
/// </summary>
public class ReadingSpeedTaskEngine : ModePanel, ISequenceEventHandler, IBatteryStageEntryPoint
{
    #region Prefab References

    [Header("Task Elements"), SerializeField]
    private Text storyText;

    [SerializeField]
    private Button nextButton;
    [SerializeField]
    private Button quitButton;

    #endregion

    #region Instance Variables

    private ReadingSpeedStageInfo baseStageInfo;
    /// <summary>
    /// Story chunks in display order, rebuilt by BeginTask; nextLineNumber indexes the next chunk
    /// NextPressed will show.
    /// </summary>
    private readonly List<string> storyLineStrings = new List<string>();
    private GlobalRuntimeContext scriptContext;

    private bool finished = false; // True if the player has finished
    private bool quitting = false; // True if the player has quit

    private ConfigurationOptions configurationOptions;
    private int nextLineNumber = 0;
    /// <summary>
    /// Epoch time of the last Next press, used by Update to time the Delay before the button is
    /// re-enabled.
    /// </summary>
    private double lastPressTime = 0;
    public bool started = false;
    private double startTime;
    private int wordCount;
    private GeneralPartLog eventLog;
    private double trialStartTime;
    private double responseTime;
    /// <summary>
    /// One entry per chunk after the first, in the same time units as Epoch.Time and the Delay.
    /// </summary>
    private List<double> reactionTimesMS = new List<double>();
    private CoreReadingTutorialSequenceController sequenceController;
    protected Guid contextId;
    protected Action<FinishBatteryStageParams> finishCallback;
    #endregion

    #region Setup and Teardown

    private void Awake()
    {
        nextButton.onClick.AddListener(NextPressed);
        quitButton.onClick.AddListener(QuitPressed);

        // When the global player data is locked, the quit button is hidden so the participant
        // cannot leave the task.
        if (PlayerData.GlobalData.IsLocked) quitButton.gameObject.SetActive(false);
    }

    #endregion

    private void Update()
    {
        // Either flag hands control to FinishTask on the next frame.
        if (quitting || finished)
        {
            FinishTask();
            return;
        }

        if (baseStageInfo == null) return;

        if (lastPressTime >= 0)
        {
            // Once Delay has elapsed, the time is reset to 0, so later checks measure from zero
            // and leave the button enabled until the next press records a new time.
            if (Epoch.Time - lastPressTime >= baseStageInfo.Delay)
            {
                lastPressTime = 0;
                nextButton.interactable = true;
            }
        }

    }

    private void NextPressed()
    {       
        // Reached on the press after the last chunk, or at once from BeginTask when the story has
        // no words.
        if (nextLineNumber >= storyLineStrings.Count)
        {
            eventLog?.LogJsonObject(new JsonObject
            {
                {"Event", "End"},   
                {"t", Epoch.Time}   
            });
            finished = true;
        }
        else
        {
            storyText.text = storyLineStrings[nextLineNumber];
            nextLineNumber++;

            lastPressTime = Epoch.Time;
            responseTime = Epoch.Time;
            nextButton.interactable = false;

            // The first chunk is shown by BeginTask itself, so no reaction time is logged for it.
            if (nextLineNumber == 1) // first trial
            {
                eventLog?.LogJsonObject(new JsonObject
                {
                    {"Event", "Trial"},   
                    {"t", Epoch.Time},
                    {"Words", storyText.text}
                });
            }
            else
            {
                eventLog?.LogJsonObject(new JsonObject
                {
                    {"Event", "Trial"},   
                    {"t", Epoch.Time},
                    {"Words", storyText.text},
                    {"ReactionTime", responseTime - trialStartTime - baseStageInfo.Delay},
                });
                reactionTimesMS.Add(responseTime - trialStartTime - baseStageInfo.Delay);

            }
            // Marks when the chunk just shown appeared, the base for the next reaction time.
            trialStartTime = Epoch.Time;
        }

    }

    private void QuitPressed()
    {
        // Only a YES answer sets quitting. The quit itself is carried out by Update on a later
        // frame.
        ModalDialog.ShowSimpleModal(ModalDialog.Mode.YES_NO, "Confirm Quit", "Are you sure you want to quit?",
            response =>
            {
                switch (response)
                {
                    case ModalDialog.Response.YES:
                        ConfirmQuit();
                        break;
                    case ModalDialog.Response.NO:
                        break;
                    default:
                        Debug.LogError($"Unexpected ModalDialog.Response: {response}");
                        break;
                }
            });
    }

    private void ConfirmQuit()
    {
        quitting = true;
    }

    public void Setup(Guid contextId, GlobalRuntimeContext scriptContext, Action<FinishBatteryStageParams> finishCallback)
    {
        this.contextId = contextId;
        this.scriptContext = scriptContext;
        this.finishCallback = finishCallback;
    }

    public void SetBootstrapper(GeneralTaskBootstrapper bootstrapper)
    {
        // Does nothing with a bootstrapper and only reports an error when a non-null one is
        // passed.
        if (bootstrapper != null) Debug.LogError("SetBootstrapper not implemented in ReadingSpeedTaskEngine");
    }
    
    public void BeginTask(GeneralBatteryStageInfo stageInfo)
    {
        // The stage info must be a ReadingSpeedStageInfo, or the cast throws.
        baseStageInfo = (ReadingSpeedStageInfo)stageInfo;

        finished = false;
        quitting = false;
        startTime = Epoch.Time;
        trialStartTime = Epoch.Time;

        eventLog = LogManager.CreateGeneralLog(
            "ReadingSpeedTaskEvents",
            baseStageInfo.Serialize(),
            scriptContext.Serialize());

        eventLog.LogJsonObject(new JsonObject
        {
            {"Event", "Start" },
            {"t"    , Epoch.Time},
            {"Parameters", baseStageInfo.Serialize()}
        });

        ApplyConfiguration();

        // Splits on spaces, tabs and line breaks and drops empty entries, so runs of whitespace
        // count as one break in wordCount.
        var splitString = baseStageInfo.Story.Split(new char[] { ' ', '\t', '\r', '\n' },
                                            StringSplitOptions.RemoveEmptyEntries);
        wordCount = splitString.Length;

        storyLineStrings.Clear();

        // Groups words three at a time. A trailing chunk may hold one or two words, so seven words
        // become "a b c", "d e f", "g".
        for (int i = 0; i < splitString.Length; i+=3)
        {
            string myString = splitString[i].Trim();
            if (i + 1 < splitString.Length)
            {
                myString += " " + splitString[i+1].Trim();
            }
            if (i + 2 < splitString.Length)
            {
                myString += " " + splitString[i + 2].Trim();
            }
            storyLineStrings.Add(myString);
        }

        nextLineNumber = 0;
        // Shows the first chunk right away and starts the first trial's timing.
        NextPressed();

        if (baseStageInfo.EnableTutorial)
        {
            // With the tutorial on, a sequence controller drives the task through
            // HandleSequenceEvent, ShowElement and HideElement.
            sequenceController = new CoreReadingTutorialSequenceController(GlobalServiceProvider.GetContextId<Stimuli.ReadingSpeedStageInfo>());
            sequenceController.Build(new GeneralTrialSequenceControllerConfig(new CoreTaskTrialConfig(), this, this));
            sequenceController.Run(_ => {});
        }
    }

    private void FinishTask()
    {
        // Elapsed time is divided by 60000 to give minutes, so 300 words read in 120000 gives 150
        // words per minute.
        double wpm = wordCount / ((Epoch.Time - startTime) / 60000);
        BatteryLog batteryLog = LogManager.GetBatteryLog();
        string batteryLogStageName = "ReadingSpeed";
        double date = startTime;
        var configSummary = new JsonObject();
        configSummary.Add("Parameters", baseStageInfo.Serialize());
        configSummary.Add("EventLogName", eventLog?.JsonFilename ?? "");
        configSummary.Add("WordCount", wordCount);
        configSummary.Add("WordsPerMinute", wpm);
        // Both statistics fall back to 0 when no reaction time was recorded, as with a story of
        // three words or fewer.
        configSummary.Add("TrialAverageReactionTime", reactionTimesMS.Count > 0 ? GetAverageReactionTime() : 0);
        configSummary.Add("TrialMedianReactionTime", reactionTimesMS.Count > 0 ? CalculateMedianResponseTime() : 0);

        batteryLog.LogJsonObject(batteryLogStageName, date, configSummary);

        // Closes the event log once and clears it, so later logging calls through the null checks
        // do nothing.
        if (eventLog != null)
        {
            eventLog.CloseFile();
            eventLog = null;
        }

        // A confirmed quit aborts the whole battery, while a normal finish moves on to the next
        // stage.
        if (quitting == true)
        {
            quitting = false;
            BatteryManager.AbortBattery(true);
        }
        else
        {
            BatteryManager.AdvanceBatteryStage();
        }
    }
    private double GetAverageReactionTime()
    {
        if (reactionTimesMS.Count == 0) { return 0; }
        double sum = 0;
        foreach (double ms in reactionTimesMS)
        {
            sum += ms;
        }

        return sum / reactionTimesMS.Count;
    }

    private double CalculateMedianResponseTime()
    {
        // Sorts the stored reaction times in place, which changes their order for any later
        // reader.
        reactionTimesMS.Sort();

        if (reactionTimesMS.Count % 2 == 1)
        {
            return reactionTimesMS[reactionTimesMS.Count / 2];   
        }
        else
        {
            // For an even count, averages the two middle values, so [300,400,500,900] gives 450.
            // An odd count returns the middle item.
            return (reactionTimesMS[(reactionTimesMS.Count / 2) - 1] + reactionTimesMS[reactionTimesMS.Count / 2]) / 2;
        }
    }
    #region ModePanel Methods

    public override void FocusAcquired()
    {
    }

    public override void FocusLost()
    {
    }

    #endregion

    #region Configuration

    private void ApplyConfiguration()
    {
        // Only the button labels come from the battery configuration. The story itself is read
        // from the stage info in BeginTask.
        configurationOptions = BatteryManager.GetConfiguration<ConfigurationOptions>();
        
        nextButton.GetComponent<LocalizedButton>().SetText(configurationOptions.NextButtonText);
        quitButton.GetComponent<LocalizedButton>().SetText(configurationOptions.QuitButtonText);

    }

    [PropertyChoiceTitle("Reading Speed Options",
        "ReadingSpeedOptions", ChoiceRenderingModifier.SHOW_CONTENTS)]
    [StringFieldDisplay("StoryText", "Story Text", "Display Three Words")]
    [StringFieldDisplay("NextButtonText", "Next Button Text", "Next")]
    [StringFieldDisplay("QuitButtonText", "Quit Button Text", "Quit")]
    public class ConfigurationOptions : CommonPropertyGroup, IBatteryStageConfiguration
    {
        public string BatteryStageName => "Reading Speed";

        [DisplayInputField("StoryText")]
        public string StoryText { get; set; }

        [DisplayInputField("NextButtonText")]
        public string NextButtonText { get; set; }

        [DisplayInputField("QuitButtonText")]
        public string QuitButtonText { get; set; }
    }
    #endregion

    public void HandleSequenceEvent(ISequenceEvent e)
    {
        
        // "ClickNext" acts like a Next press, "EndTask" logs the tutorial end and finishes at
        // once, and other ids are ignored.
        switch (e.Id)
        {
            case "ClickNext":
                NextPressed();
                break;
            case "EndTask":
                eventLog?.LogJsonObject(new JsonObject
                {
                    {"Event", "Tutorial Ended"},   
                    {"t", Epoch.Time}   
                });
                FinishTask();
                break;
            default:
                break;
        }
    }

    public void ShowElement(string key, object content = null)
    {
        // "Resp" is the Next button and "Stim" is the story text. Other keys and the content
        // argument are ignored.
        switch (key)
        {
            case "Resp":
                nextButton.gameObject.SetActive(true);
                break;
            case "Stim":
                storyText.gameObject.SetActive(true);
                break;
            default:
                break;
        }
    }

    public void HideElement(string key)
    {
        // Uses the same keys as ShowElement and hides the element instead.
        switch (key)
        {
            case "Resp":
                nextButton.gameObject.SetActive(false);
                break;
            case "Stim":
                storyText.gameObject.SetActive(false);
                break;
            default:
                break;
        }
    }
}
