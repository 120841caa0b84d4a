/*
 * Declares the editable settings of a vision results stage and the panel that shows them. The
 * stage info holds a label, a message, a continue label, an auto-advance switch and time, and one
 * Results value chosen from three groups. The groups are task medal counts, game mode medal counts
 * with an overall medal, or a list of per-game-mode level and score changes. BeginTask turns the
 * chosen group into one text block, labels the continue button and may start a timer. The click
 * and the timer both end in Finish, which advances the battery at most once per BeginTask.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using System;
using System.Linq;


[PropertyChoiceTitle("Vision: Results Screen", "VisionResultsScreen", ChoiceRenderingModifier.Normal)]
[PropertyChoiceInfo("Vision: Results Screen")]
[StringFieldDisplay("StageLabel", "Stage Label", "Vision Results Screen")]
[StringFieldDisplay("Message", "Message", "")]
[StringFieldDisplay("ContinueButtonLabel", "Continue Button Label", "Continue")]
[BoolDisplay("AutoAdvance", "Auto Advance", true)]
[DoubleFieldDisplay("AutoAdvanceTime", "Auto Advance Time", 10, 0, double.MaxValue, "s")]

public class VisionResultsStageInfo : Stimuli.GeneralBatteryStageInfo
{
    public override string DisplayStageTypeText
    {
        get { return "Vision: Results Screen"; }
    }

    public override string DisplayText
    {
        get { return StageLabel; }
    }

    public override string DisplayName
    {
        get { return StageLabel; }
    }

    [DisplayInputField("Message")]
    public string Message { get; set; }

    [DisplayInputField("ContinueButtonLabel")]
    public string ContinueButtonLabel { get; set; }

    [DisplayInputField("AutoAdvance")]
    public bool AutoAdvance { get; set; }

    [DisplayInputField("AutoAdvanceTime")]
    public double AutoAdvanceTime { get; set; }
    
    /// <summary>
    /// Results may hold any of the three group types listed in AppendSelection, and Describe turns
    /// null or any other type into empty text.
    /// </summary>
    [PropertyGroupTitle("Result Screen Type", "")]
    [AppendSelection(typeof(VisionTaskResultsGroup), typeof(VisionGameModeResultsGroup), typeof(VisionSessionResultsGroup))]
    public IVisionResults Results { get; set; }

    /// <summary>
    /// Lists every Vision.Medal value except NONE and MAX as pairs of int value and member name.
    /// Enum.GetValues sorts by underlying value, and Reverse puts the highest first. For example,
    /// values 0 to 3 with NONE at 0 and MAX at 3 give the pairs for 2 and then 1.
    /// </summary>
    public static List<ValueNamePair> GetMedalChoicesNoMiss()
    {
        return Enum.GetValues(typeof(Vision.Medal))
            .Cast<Vision.Medal>()
            .Where(x => x != Vision.Medal.NONE && x != Vision.Medal.MAX)
            .Reverse()
            .Select(x => new ValueNamePair((int)x, x.ToString()))
            .ToList();
    }
}

/// <summary>
/// Four medal counts, each paired with a string key property tied to the same display name through
/// DisplayInputFieldKey.
/// </summary>
[PropertyChoiceTitle("Task Results", "VisionTaskResultsGroup", ChoiceRenderingModifier.Normal)]
[IntFieldDisplay("GoldCount", "Gold Count", 0, 0, int.MaxValue)]
[IntFieldDisplay("SilverCount", "Silver Count", 0, 0, int.MaxValue)]
[IntFieldDisplay("BronzeCount", "Bronze Count", 0, 0, int.MaxValue)]
[IntFieldDisplay("MissCount", "Miss Count", 0, 0, int.MaxValue)]
public class VisionTaskResultsGroup : CommonPropertyGroup, IVisionResults
{
    [DisplayInputField("GoldCount")]
    public int GoldCount { get; set; }
    
    [DisplayInputFieldKey("GoldCount")]
    public string GoldCountKey { get; set; }
    
    [DisplayInputField("SilverCount")]
    public int SilverCount { get; set; }
    
    [DisplayInputFieldKey("SilverCount")]
    public string SilverCountKey { get; set; }
    
    [DisplayInputField("BronzeCount")]
    public int BronzeCount { get; set; }
    
    [DisplayInputFieldKey("BronzeCount")]
    public string BronzeCountKey { get; set; }
    
    [DisplayInputField("MissCount")]
    public int MissCount { get; set; }
    
    [DisplayInputFieldKey("MissCount")]
    public string MissCountKey { get; set; }
}

/// <summary>
/// The same counts and keys as the task group, plus an overall medal whose dropdown attribute names
/// GetMedalChoices, defined below.
/// </summary>
[PropertyChoiceTitle("Game Mode Results", "VisionGameModeResultsGroup", ChoiceRenderingModifier.Normal)]
[IntFieldDisplay("GoldCount", "Gold Count", 0, 0, int.MaxValue)]
[IntFieldDisplay("SilverCount", "Silver Count", 0, 0, int.MaxValue)]
[IntFieldDisplay("BronzeCount", "Bronze Count", 0, 0, int.MaxValue)]
[IntFieldDisplay("MissCount", "Miss Count", 0, 0, int.MaxValue)]
[EnumDropdownDisplay("OverallMedal", "Overall Medal", 3, "GetMedalChoices")]
public class VisionGameModeResultsGroup : CommonPropertyGroup, IVisionResults
{
    [DisplayInputField("GoldCount")]
    public int GoldCount { get; set; }
    
    [DisplayInputFieldKey("GoldCount")]
    public string GoldCountKey { get; set; }
    
    [DisplayInputField("SilverCount")]
    public int SilverCount { get; set; }
    
    [DisplayInputFieldKey("SilverCount")]
    public string SilverCountKey { get; set; }
    
    [DisplayInputField("BronzeCount")]
    public int BronzeCount { get; set; }
    
    [DisplayInputFieldKey("BronzeCount")]
    public string BronzeCountKey { get; set; }
    
    [DisplayInputField("MissCount")]
    public int MissCount { get; set; }
    
    [DisplayInputFieldKey("MissCount")]
    public string MissCountKey { get; set; }
    
    [DisplayInputField("OverallMedal")]
    public Vision.Medal OverallMedal { get; set; }
    
    [DisplayInputFieldKey("OverallMedal")]
    public string OverallMedalKey { get; set; }
    
    /// <summary>
    /// Delegates to GetMedalChoicesNoMiss, so the list omits NONE and MAX. Keep the name equal to
    /// the string in EnumDropdownDisplay above.
    /// </summary>
    public static List<ValueNamePair> GetMedalChoices()
    {
        return VisionResultsStageInfo.GetMedalChoicesNoMiss();
    }
}

/// <summary>
/// The list may be null, and Describe treats null as empty.
/// </summary>
[PropertyChoiceTitle("Session Results", "VisionSessionResultsGroup", ChoiceRenderingModifier.Normal)]
public class VisionSessionResultsGroup: CommonPropertyGroup, IVisionResults
{
    [PropertyGroupList("GameModeResults", true)]
    [AppendAddition(typeof(PerGameModeResults))]
    public List<PerGameModeResults> GameModeResults { get; set; }

    /// <summary>
    /// One entry per game mode: the medal plus level and score before and after, which Describe
    /// prints as old to new.
    /// </summary>
    [PropertyChoiceTitle("Game Mode", "PerGameModeResults", ChoiceRenderingModifier.Normal)]
    [EnumDropdownDisplay("OverallMedal", "Overall Medal", 3, "GetMedalChoices")]
    [DoubleFieldDisplay("OldLevel", "Old Level", 0, 0, double.MaxValue, "")]
    [DoubleFieldDisplay("NewLevel", "New Level", 0, 0, double.MaxValue, "")]
    [IntFieldDisplay("OldScore", "Old Score", 0, 0, int.MaxValue, "")]
    [IntFieldDisplay("NewScore", "New Score", 0, 0, int.MaxValue, "")]

    public class PerGameModeResults : CommonPropertyGroup
    {
        [PropertyGroupItemTitle("GameModeName")]
        public string GameModeName { get; set; }
        [DisplayInputField("OverallMedal")]
        public Vision.Medal OverallMedal { get; set; }
        [DisplayInputField("OldLevel")]
        public double OldLevel { get; set; }
        [DisplayInputField("NewLevel")]
        public double NewLevel { get; set; }
        [DisplayInputField("OldScore")]
        public int OldScore { get; set; }
        [DisplayInputField("NewScore")]
        public int NewScore { get; set; }

        /// <summary>
        /// Same medal list as the game mode group, under the name this class's EnumDropdownDisplay
        /// gives.
        /// </summary>
        public static List<ValueNamePair> GetMedalChoices()
        {
            return VisionResultsStageInfo.GetMedalChoicesNoMiss();
        }
    }
}

/// <summary>
/// Shows a vision results stage: its label, message and results (the medal counts, the overall
/// medal, or each game mode's level and score before and after), with its continue button; with
/// AutoAdvance it goes on by itself after AutoAdvanceTime seconds. Counts whose key names a
/// script variable are read from the battery's context.
/// </summary>
public class TaskResultsScreen : RALNOFEN.UI.Panels.ModePanel
{
    [UnityEngine.SerializeField] private UnityEngine.UI.Text titleText;
    [UnityEngine.SerializeField] private UnityEngine.UI.Text messageText;
    [UnityEngine.SerializeField] private UnityEngine.UI.Text resultsText;
    [UnityEngine.SerializeField] private UnityEngine.UI.Button continueButton;

    /// <summary>
    /// Starts true, so Finish does nothing until BeginTask has run. BeginTask clears it and Finish
    /// sets it again, so a click and the timer together advance the battery only once.
    /// </summary>
    private bool finished = true;

    private void Awake()
    {
        continueButton.onClick.AddListener(Finish);
    }

    public void BeginTask(VisionResultsStageInfo stageInfo, RALNOFEN.Scripting.GlobalRuntimeContext scriptContext)
    {
        // Runs before any stage info member is read, so the texts below use the values it leaves
        // in place.
        stageInfo.InitializeParameters(scriptContext);
        finished = false;
        titleText.text = stageInfo.StageLabel ?? "";
        messageText.text = stageInfo.Message ?? "";
        resultsText.text = Describe(stageInfo.Results);
        // The true argument searches inactive children too. When no Text exists, a new one is made
        // under the button with worldPositionStays false, so its local placement is kept relative
        // to the button.
        UnityEngine.UI.Text label = continueButton.GetComponentInChildren<UnityEngine.UI.Text>(true);
        if (label == null)
        {
            label = new UnityEngine.GameObject("Text").AddComponent<UnityEngine.UI.Text>();
            label.transform.SetParent(continueButton.transform, false);
        }
        // A null or empty label falls back to "Continue".
        label.text = string.IsNullOrEmpty(stageInfo.ContinueButtonLabel) ? "Continue" : stageInfo.ContinueButtonLabel;
        if (stageInfo.AutoAdvance)
        {
            // Invoke takes seconds as a float, so the double is narrowed. A time of 10 fires
            // Finish ten seconds after this call unless Finish runs first and cancels it.
            Invoke(nameof(Finish), (float)stageInfo.AutoAdvanceTime);
        }
    }

    /// <summary>
    /// For example, 3, 2, 1, 0 gives "Gold: 3  Silver: 2  Bronze: 1  Miss: 0", with two spaces
    /// between entries.
    /// </summary>
    private static string Medals(int gold, int silver, int bronze, int miss) =>
        $"Gold: {gold}  Silver: {silver}  Bronze: {bronze}  Miss: {miss}";

    /// <summary>
    /// Picks the text by the runtime type of results. A session group writes one line per entry,
    /// such as "M: X, level 1 to 2, score 10 to 20", where X is the medal's enum member name. Null,
    /// an unknown type or an empty list give an empty string.
    /// </summary>
    private static string Describe(IVisionResults results) => results switch
    {
        VisionTaskResultsGroup task => Medals(task.GoldCount, task.SilverCount, task.BronzeCount, task.MissCount),
        VisionGameModeResultsGroup mode => Medals(mode.GoldCount, mode.SilverCount, mode.BronzeCount, mode.MissCount) +
                                           $"\nOverall medal: {mode.OverallMedal}",
        VisionSessionResultsGroup session => string.Join("\n", (session.GameModeResults ?? new List<VisionSessionResultsGroup.PerGameModeResults>())
            .Select(x => $"{x.GameModeName}: {x.OverallMedal}, level {x.OldLevel} to {x.NewLevel}, score {x.OldScore} to {x.NewScore}")),
        _ => ""
    };

    private void Finish()
    {
        if (finished) return;
        finished = true;
        // Cancelling the pending auto-advance keeps a timer left from an earlier BeginTask from
        // advancing a later stage when the panel is reused.
        CancelInvoke(nameof(Finish));
        BatteryManager.AdvanceBatteryStage();
    }

    /// <summary>
    /// Focus changes leave the texts and any pending auto-advance timer as they are.
    /// </summary>
    public override void FocusAcquired() { }

    public override void FocusLost() { }
}
