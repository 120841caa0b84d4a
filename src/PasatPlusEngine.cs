using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using LightJson;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The 'engine' of the PASAT Plus task (paced serial addition): digits come one at a time, and
/// after each digit but the first the sum of it and the digit before is picked from the choices
/// before the next digit comes. Each answer is a row of the PasatPlusTrial log, and the run's
/// totals are the stage's entry in the battery log.
/// </summary>
public class PasatPlusEngine : ModePanel
{
    /// <summary>
    /// How the digits are given: Single, one digit at a time on screen.
    /// </summary>
    public enum CueType
    {
        Single = 0
    }

    /// <summary>
    /// How the sum is given: MultipleChoice, one of the choice buttons. None: no type chosen.
    /// </summary>
    public enum ResponseType
    {
        None = 0,
        MultipleChoice = 1
    }

    [Header("Task Elements"), SerializeField]
    private Text digitText;
    [SerializeField]
    private Text feedbackText;
    [SerializeField]
    private Button[] choiceButtons;

    [Header("Timing"), SerializeField]
    private int trialCount = 10;
    /// <summary>
    /// Seconds a digit stays on screen.
    /// </summary>
    [SerializeField]
    private float digitTime = 1.0f;
    /// <summary>
    /// Seconds from one digit to the next, the time to answer.
    /// </summary>
    [SerializeField]
    private float interDigitTime = 3.0f;

    private PasatPlusStageInfo stageInfo;
    private GlobalRuntimeContext scriptContext;
    private int chosenSum = -1;
    private readonly System.Random random = new System.Random();

    private void Awake()
    {
        for (int i = 0; i < choiceButtons.Length; i++)
        {
            Button button = choiceButtons[i];
            button.onClick.AddListener(() => ChoiceClicked(button));
        }
    }

    public void BeginTask(PasatPlusStageInfo stageInfo, GlobalRuntimeContext scriptContext)
    {
        this.stageInfo = stageInfo;
        this.scriptContext = scriptContext;
        StopAllCoroutines();
        StartCoroutine(Run());
    }

    private void ChoiceClicked(Button button)
    {
        if (chosenSum < 0 && int.TryParse(button.GetComponentInChildren<Text>(true).text, out int sum)) chosenSum = sum;
    }

    private IEnumerator Run()
    {
        GeneralPartLog trialLog = LogManager.CreateGeneralLog("PasatPlusTrial", stageInfo.Serialize(), scriptContext.Serialize());
        double startTime = Epoch.Time;
        int hits = 0, misses = 0, noResponse = 0;
        var reactionTimes = new List<double>();

        ShowChoices(false);
        feedbackText.text = "";
        int previous = random.Next(1, 10);
        yield return ShowDigit(previous);
        yield return new WaitForSeconds(interDigitTime - digitTime);

        for (int trial = 0; trial < trialCount; trial++)
        {
            int digit = random.Next(1, 10);
            int sum = previous + digit;
            List<int> choices = Choices(sum);
            for (int i = 0; i < choiceButtons.Length; i++)
            {
                choiceButtons[i].GetComponentInChildren<Text>(true).text = choices[i].ToString();
            }

            chosenSum = -1;
            double shownTime = Epoch.Time;
            ShowChoices(stageInfo.ResponseType == ResponseType.MultipleChoice || stageInfo.ResponseType == ResponseType.None);
            feedbackText.text = "";
            StartCoroutine(ShowDigit(digit));
            float deadline = Time.time + interDigitTime;
            yield return new WaitUntil(() => chosenSum >= 0 || Time.time >= deadline);
            double answerTime = Epoch.Time;
            ShowChoices(false);

            bool responded = chosenSum >= 0;
            bool correct = responded && chosenSum == sum;
            if (!responded) noResponse++;
            else if (correct) hits++;
            else misses++;
            if (responded) reactionTimes.Add(answerTime - shownTime);

            trialLog.LogJsonObject(new JsonObject
            {
                { "Trial", trial },
                { "CueType", stageInfo.CueType.ToString() },
                { "ResponseType", stageInfo.ResponseType.ToString() },
                { "PreviousDigit", previous },
                { "Digit", digit },
                { "CorrectSum", sum },
                { "Choices", new JsonArray(choices.Select(x => (JsonValue)x)) },
                { "Response", responded ? chosenSum : -1 },
                { "Correct", correct },
                { "PresentationTime", shownTime },
                { "ReactionTime", responded ? answerTime - shownTime : -1 }
            });

            feedbackText.text = !responded ? "" : correct ? "Correct" : "Incorrect";
            // The next digit comes on the beat, however early the answer was.
            yield return new WaitUntil(() => Time.time >= deadline);
            previous = digit;
        }

        digitText.text = "";
        feedbackText.text = "";
        trialLog.CloseFile();
        LogManager.GetBatteryLog().LogJsonObject("PasatPlus", startTime, new JsonObject
        {
            { "Parameters", stageInfo.Serialize() },
            { "TotalTrials", trialCount },
            { "Hits", hits },
            { "Misses", misses },
            { "NoResponse", noResponse },
            { "Accuracy", trialCount > 0 ? (double)hits / trialCount : 0 },
            { "MeanReactionTime", reactionTimes.Count > 0 ? reactionTimes.Average() : 0 }
        });

        BatteryManager.AdvanceBatteryStage();
    }

    private IEnumerator ShowDigit(int digit)
    {
        digitText.text = digit.ToString();
        yield return new WaitForSeconds(digitTime);
        digitText.text = "";
    }

    /// <summary>
    /// The sum and the nearest other sums (2 to 18), as many as there are choice buttons, in
    /// random order.
    /// </summary>
    private List<int> Choices(int sum)
    {
        var choices = new List<int> { sum };
        for (int offset = 1; choices.Count < choiceButtons.Length && offset < 17; offset++)
        {
            foreach (int candidate in random.Next(2) == 0 ? new[] { sum - offset, sum + offset } : new[] { sum + offset, sum - offset })
            {
                if (choices.Count < choiceButtons.Length && candidate >= 2 && candidate <= 18) choices.Add(candidate);
            }
        }
        return choices.OrderBy(_ => random.Next()).ToList();
    }

    private void ShowChoices(bool show)
    {
        foreach (Button button in choiceButtons)
        {
            button.gameObject.SetActive(show);
        }
    }

    public override void FocusAcquired()
    {
    }

    public override void FocusLost()
    {
        StopAllCoroutines();
    }
}
