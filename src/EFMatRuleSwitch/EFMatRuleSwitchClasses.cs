/*
 * Turns rule-switch dataset trials into display configurations, checks responses against the
 * active rule, and tallies results into counts and reaction-time statistics that are written to a
 * JSON summary and a per-trial log. Two configurators cover a color/shape variant and a
 * letter/number variant; each loads the trial at its index and derives stim and response settings
 * in a fixed order. The accumulator needs SetTrialData for the current trial before each
 * AddResults call, because it splits results by that trial's problem type. Output then turns the
 * tallies into accuracies, means and medians, which the summary logger copies into named JSON
 * fields. The trial logger writes one JSON event per trial from the result and the configurator
 * given to SetItemConfig.
 */
using System;
using System.Collections.Generic;
using Unity.Mathematics;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Rendering;
using UnityEngine.UI.Extensions;
using TMPro;
using BeheavioralGenomicsConsole.BackEnd;
using LightJson;
using RALNOFEN.Tasks;
using RALNOFEN.Scenes;
using RALNOFEN.Utility;
using TigerForge;
using DG.Tweening;
using BeheavioralGenomicsConsole.CoreSystems.General.Tasks;
using BeheavioralGenomicsConsole.BackEnd.Tasks;
using EFMat;
using EFMatCongruency;
using Unity.Burst.Intrinsics;

namespace EFMatRuleSwitch {
/// <summary>
/// Values handed to the trial feedback step: timing, feedback duration, whether the answer was
/// correct, the chosen option's index, and the practice and timeout flags.
/// </summary>
public class EFMatRuleSwitchFeedbackProperties : TaskPattern.ITaskTrialFeedbackProperties
{
    public EFMatRuleSwitchTimingConfig timingConfig;
    public float duration;

    public bool isCorrect;

    public int selectedIndex;

    public bool isPractice;

    public bool timedOut;
}

/// <summary>
/// Configurator for the color/shape variant, which judges a trial by either the stimulus color or
/// its shape, depending on the trial's problem type.
/// </summary>
public class EFMatRuleSwitchItemConfigurator : EFMatCongruency.EFMatCongruencyItemConfigurator
{
    /// <summary>
    /// The stimulus and the two response configs are created once in CreateConfigs and then
    /// overwritten on every UpdateConfiguration call.
    /// </summary>
    public EFMatCongruency.EFMatCongruencyItemConfig Stim { get; protected set; }
    public EFMatCongruency.EFMatCongruencyItemConfig ResponseA { get; protected set; }
    public EFMatCongruency.EFMatCongruencyItemConfig ResponseB { get; protected set; }

    /// <summary>
    /// Text form of the current rule ("Color", "Shape" or "Undefined"), copied into the stim
    /// config.
    /// </summary>
    public string TypeIndicator {get; protected set;}
    
    /// <summary>
    /// Create (or instantiate) the Config classes for the problem, stim, responses, and timing
    /// </summary>
    protected override void CreateConfigs()
    {
        // Each config is created only when still null, so repeated calls keep the same instances.
        if (Stim == null)
        {
            Stim = new();
        }

        if (ResponseA == null)
        {
            ResponseA = new();
        }
        if (ResponseB == null)
        {
            ResponseB = new();
        }
    }

    /// <summary>
    /// Update the configuration values for the trial and the problem, stim, responses, and timing
    /// </summary>
    public override void UpdateConfiguration()
    {
        // SetTrial must run first because every later step reads the loaded trial, and
        // SetTypeIndicator must run before SetStim because SetStim copies TypeIndicator into the
        // stim config.
        SetTrial(trialIndex);
        TrialEvaluator(trialIndex);
        SetTypeIndicator();
        SetStim();
        SetResponses();
    }

    protected virtual void SetTrial(int trialIndex)
    {
        // The dataset is cast to the rule-switch dataset; the trial index must be within the range
        // of its Trials list.
        EFMatRuleSwitchDataset dataset = Config.dataset as EFMatRuleSwitchDataset;
        _trial = dataset.Trials[trialIndex];
        Debug.Log($"{trialIndex}");
    }

    protected virtual void TrialEvaluator(int trialIndex)
    {
        EFMatRuleSwitchDataset evaluatorDataset = Config.dataset as EFMatRuleSwitchDataset;
    }

    protected virtual void SetTypeIndicator()
    {
        // Any problem type other than Color or Shape leaves the indicator as "Undefined".
        TypeIndicator = "Undefined";
        if (_trial.problemType == EFMatCongruencyDatasetItem.ProblemType.Color)
        {
            TypeIndicator = "Color";
        }
        else if (_trial.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape)
        {
            TypeIndicator = "Shape";
        }
    }

    /// <summary>
    /// Write logic to set the properties of the ResponseA and ResponseB configs
    /// </summary>
    protected virtual void SetResponses()
    {
        // Response settings are the same on every trial: response A has the colors-A flag on and
        // the shapes-A flag off, response B the reverse, and both use index 0.
        ResponseA.usesShapesA = false;
        ResponseA.shapesIndex = 0;
        ResponseA.useColorsA = true;
        ResponseA.colorsIndex = 0;

        ResponseB.usesShapesA = true;
        ResponseB.shapesIndex = 0;
        ResponseB.useColorsA = false;
        ResponseB.colorsIndex = 0;
    }

    protected virtual void SetStim()
    {
        Stim.problemType = TypeIndicator;
        // The colors-A flag is true only for a Red stimulus and the shapes-A flag only for a
        // Circle; both indices stay at 0.
        Stim.useColorsA = _trial.stimColor == EFMatCongruencyDatasetItem.StimColor.Red;
        Stim.colorsIndex = 0;
        Stim.usesShapesA = _trial.stimShape == EFMatCongruencyDatasetItem.StimShape.Circle;
        Stim.shapesIndex = 0;
    }

    /// <summary>
    /// The tuple holds problem type, shape and color; only the part chosen by the trial's rule
    /// decides the result, and the problem-type part is only logged.
    /// </summary>
    public bool IsCorrect((EFMatCongruencyDatasetItem.ProblemType, EFMatCongruencyDatasetItem.StimShape, EFMatCongruencyDatasetItem.StimColor) response)
    {
        Debug.Log($"{response.Item1}, {response.Item2}, {response.Item3}");
        // On a Color trial only the color must match: a Red stimulus with response (Shape, Square,
        // Red) returns true even though the shape differs.
        if (Trial().problemType == EFMatCongruencyDatasetItem.ProblemType.Color)
        {
            if (response.Item3 == Trial().stimColor)
            {
                return true;
            }
        }
        else if (Trial().problemType == EFMatCongruencyDatasetItem.ProblemType.Shape)
        {
            if (response.Item2 == Trial().stimShape)
            {
                return true;
            }
        }
        // Also reached for a problem type that is neither Color nor Shape, so such trials can
        // never be scored correct.
        return false;
    }
}

/// <summary>
/// Configurator for the letter/number variant; it follows the same order of update steps but works
/// from string fields of the trial.
/// </summary>
public class EFMatRuleSwitchLetterNumberItemConfigurator : EFMatCongruency.EFMatCongruencyItemConfigurator
{
    public EFMatRuleSwitchItemConfig Stim { get; protected set; }
    public EFMatRuleSwitchItemConfig ResponseA { get; protected set; }
    public EFMatRuleSwitchItemConfig ResponseB { get; protected set; }

    /// <summary>
    /// Holds "Letter", "Number" or "Undefined", taken from the trial's letter/number trial type.
    /// </summary>
    public string TypeIndicator {get; protected set;}
    
    /// <summary>
    /// Create (or instantiate) the Config classes for the problem, stim, responses, and timing
    /// </summary>
    protected override void CreateConfigs()
    {
        Debug.Log("letter number item configurator");
        if (Stim == null)
        {
            Stim = new();
        }

        if (ResponseA == null)
        {
            ResponseA = new();
        }
        if (ResponseB == null)
        {
            ResponseB = new();
        }
    }

    /// <summary>
    /// Update the configuration values for the trial and the problem, stim, responses, and timing
    /// </summary>
    public override void UpdateConfiguration()
    {
        // Same order as the color/shape variant: load the trial, set the indicator, then fill the
        // stim, which copies the indicator, then the responses.
        SetTrial(trialIndex);
        TrialEvaluator(trialIndex);
        SetTypeIndicator();
        SetStim();
        SetResponses();
    }

    protected virtual void SetTrial(int trialIndex)
    {
        EFMatRuleSwitchDataset dataset = Config.dataset as EFMatRuleSwitchDataset;
        _trial = dataset.Trials[trialIndex];
        Debug.Log($"{trialIndex}");
    }

    protected virtual void TrialEvaluator(int trialIndex)
    {
        EFMatRuleSwitchDataset evaluatorDataset = Config.dataset as EFMatRuleSwitchDataset;
    }

    protected virtual void SetTypeIndicator()
    {
        TypeIndicator = "Undefined";
        // Matching is exact and case-sensitive; any other string leaves "Undefined".
        if (_trial.letterNumTrialType == "Letter")
        {
            TypeIndicator = "Letter";
        }
        else if (_trial.letterNumTrialType == "Number")
        {
            TypeIndicator = "Number";
        }
    }

    /// <summary>
    /// Write logic to set the properties of the ResponseA and ResponseB configs
    /// </summary>
    protected virtual void SetResponses()
    {
        // Consonant/Vowel and Odd/Even problems get the same two labels, each pairing one number
        // category with one letter category, so one response layout serves both rules.
        if (_trial.letterNumProblemType == "Consonant" || _trial.letterNumProblemType == "Vowel")
        {
        ResponseA.responseStringA = "Odd\nConsonant";
        ResponseA.responseStringB = "";

        ResponseB.responseStringB = "Even\nVowel";
        ResponseB.responseStringA = "";
        }
        else if (_trial.letterNumProblemType == "Odd" || _trial.letterNumProblemType == "Even")
        {
        ResponseA.responseStringA = "Odd\nConsonant";
        ResponseA.responseStringB = "";

        ResponseB.responseStringB = "Even\nVowel";
        ResponseB.responseStringA = "";
        }
        else
        {
        // An unrecognized problem type puts "Undefined" on both response labels.
        ResponseA.responseStringA = "Undefined";
        ResponseA.responseStringB = "";

        ResponseB.responseStringB = "Undefined";
        ResponseB.responseStringA = "";
        }
    }

    protected virtual void SetStim()
    {
        // The stim gets the problem-type string, the Letter/Number indicator and both stimulus
        // values straight from the trial.
        Stim.problemTypeID = _trial.letterNumProblemType;
        Stim.trialType = TypeIndicator;
        Stim.problemValueA = _trial.problemValueStimA;
        Stim.problemValueB = _trial.problemValueStimB;
    }

    public bool IsCorrect((string, string) response)
    {
        // Only the second tuple item is compared, exactly and case-sensitively, with the trial's
        // problem-type string; for a "Vowel" trial, ("Letter", "Vowel") returns true and
        // ("Letter", "Consonant") returns false.
        if (response.Item2 == Trial().letterNumProblemType)
        {
            Debug.Log("true");
            return true;
        }
        else 
        {
            Debug.Log("false");
            return false;
        }
    }
}

/// <summary>
/// EFMatRuleSwitchAccumulator adds each trial's result to the overall hit, miss and
/// no-response counts and reaction times, per rule and for switch and non-switch trials
/// </summary>
public class EFMatRuleSwitchAccumulator : EFMat.EFMatAccumulator
{
    /// <summary>
    /// Trial of the result being added; it must be set through SetTrialData before each
    /// DoAddResults call, since the per-rule counters read its problem type.
    /// </summary>
    private EFMatCongruencyDatasetItem _trialData;
    /// <summary>
    /// Running sums of hit reaction times in milliseconds, overall and per group; Output divides
    /// them by the hit counts to get means.
    /// </summary>
    private double _totalHitReactionTime;
    private double _colorHitTotalReactionTime;
    private double _shapeHitTotalReactionTime;
    private double _switchHitTotalReactionTime;
    private double _nonSwitchHitTotalReactionTime;
    /// <summary>
    /// Hit reaction times kept per group so that Output can compute medians.
    /// </summary>
    protected List<double> totalHitResponseTimesMS { get; set; }
    protected List<double> colorHitResponseTimesMS { get; set; }
    protected List<double> shapeHitResponseTimesMS { get; set; }
    protected List<double> switchHitResponseTimesMS { get; set; }
    protected List<double> nonSwitchHitResponseTimesMS { get; set; }

    /// <summary>
    /// Typed view of the base output object; it stays null until AddResults creates the output.
    /// </summary>
    private EFMatRuleSwitchAccumulatorOutput _output => AccumulatorOutput as EFMatRuleSwitchAccumulatorOutput;

    /// <summary>
    /// Logic to add the Trial's result to the overall results for the task
    /// </summary>
    /// <param name="taskTrialResult">The result of the attempt for this problem/trial</param>
    /// <param name="trialOutput">unused</param>
    public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult,
                                    TaskPattern.ITaskTrialOutput trialOutput)
    {
        {
            // The output object and all time lists are created on the first call, so an
            // accumulator needs no separate setup before its first result.
            if (AccumulatorOutput == null)
            {
                AccumulatorOutput = CreateOutputObject();
            }
            totalHitResponseTimesMS ??= new();
            colorHitResponseTimesMS ??= new();
            shapeHitResponseTimesMS ??= new();
            switchHitResponseTimesMS ??= new();
            nonSwitchHitResponseTimesMS ??= new();

            // DoAddResults assumes the output object and the lists above already exist.
            DoAddResults(taskTrialResult, trialOutput);
        }
    }

    protected override void DoAddResults(TaskPattern.ITaskTrialResult taskTrialResult, TaskPattern.ITaskTrialOutput trialOutput)
    {
        // A timed-out trial counts as no response whatever isCorrect says; a trial that did not
        // time out counts as a hit when correct and a miss otherwise.
        EFMatRuleSwitchTaskTrialResult result = taskTrialResult as EFMatRuleSwitchTaskTrialResult;

        _output.totalTrials++;
        // Timed-out trials leave both correct and incorrect counts unchanged, so correct +
        // incorrect + no-response equals total trials.
        _output.totalCorrect = result.timedOut ? _output.totalCorrect : result.isCorrect ? _output.totalCorrect + 1 : _output.totalCorrect;
        _output.totalIncorrect = result.timedOut ? _output.totalIncorrect : !result.isCorrect ? _output.totalIncorrect + 1 : _output.totalIncorrect;
        // Reaction time is response time minus presentation time, added only for hits; a hit shown
        // at 1000 and answered at 1450 adds 450.
        _totalHitReactionTime += result.timedOut || !result.isCorrect ? 0 : result.responseTime - result.presentationTime;
        _output.totalNoResponse = result.timedOut ? _output.totalNoResponse + 1 : _output.totalNoResponse;

        // Only hits go into the median lists; misses and timeouts are left out.
        if (!result.timedOut && result.isCorrect)
        {
            totalHitResponseTimesMS.Add(result.responseTime - result.presentationTime);
            // Any problem type other than Color goes to the shape list here.
            if (_trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color)
            {
                colorHitResponseTimesMS.Add(result.responseTime - result.presentationTime);
            }
            else 
            {
                shapeHitResponseTimesMS.Add(result.responseTime - result.presentationTime);
            }
            if (result.isSwitchTrial)
            {
                switchHitResponseTimesMS.Add(result.responseTime - result.presentationTime);
            }
            else
            {
                nonSwitchHitResponseTimesMS.Add(result.responseTime - result.presentationTime);
            }
        }

        // Each per-rule counter changes only on trials whose problem type matches that rule, and
        // within it the same timeout-first order applies as in the totals.
        _output.totalColorHits = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut ? _output.totalColorHits : result.isCorrect ? _output.totalColorHits + 1 : _output.totalColorHits : _output.totalColorHits;
        _output.totalColorMisses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut ? _output.totalColorMisses : !result.isCorrect ? _output.totalColorMisses + 1 : _output.totalColorMisses : _output.totalColorMisses;
        _output.totalColorNoResponses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut ? _output.totalColorNoResponses + 1 : _output.totalColorNoResponses : _output.totalColorNoResponses;
        // The color sum grows only on a color hit; every other case adds 0.
        _colorHitTotalReactionTime = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Color ? result.timedOut || !result.isCorrect ? _colorHitTotalReactionTime + 0 : _colorHitTotalReactionTime + (result.responseTime - result.presentationTime) : _colorHitTotalReactionTime + 0;
        
        _output.totalShapeHits = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut ? _output.totalShapeHits : result.isCorrect ? _output.totalShapeHits + 1 : _output.totalShapeHits : _output.totalShapeHits;
        _output.totalShapeMisses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut ? _output.totalShapeMisses : !result.isCorrect ? _output.totalShapeMisses + 1 : _output.totalShapeMisses : _output.totalShapeMisses;
        _output.totalShapeNoResponses = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut ? _output.totalShapeNoResponses + 1 : _output.totalShapeNoResponses : _output.totalShapeNoResponses;
        _shapeHitTotalReactionTime = _trialData.problemType == EFMatCongruencyDatasetItem.ProblemType.Shape ? result.timedOut || !result.isCorrect ? _shapeHitTotalReactionTime + 0 : _shapeHitTotalReactionTime + (result.responseTime - result.presentationTime) : _shapeHitTotalReactionTime + 0;
        
        // The switch and non-switch counters use the result's own switch flag, so every trial
        // falls into exactly one of the two groups.
        _output.totalSwitchHits = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchHits : result.isCorrect ? _output.totalSwitchHits + 1 : _output.totalSwitchHits : _output.totalSwitchHits;
        _output.totalSwitchMisses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchMisses : !result.isCorrect ? _output.totalSwitchMisses + 1 : _output.totalSwitchMisses : _output.totalSwitchMisses;
        _output.totalSwitchNoResponses = result.isSwitchTrial ? result.timedOut ? _output.totalSwitchNoResponses + 1 : _output.totalSwitchNoResponses : _output.totalSwitchNoResponses;
        _switchHitTotalReactionTime = result.isSwitchTrial ? result.timedOut || !result.isCorrect ? _switchHitTotalReactionTime + 0 : _switchHitTotalReactionTime + (result.responseTime - result.presentationTime) : _switchHitTotalReactionTime + 0;

        _output.totalNonSwitchHits = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchHits : result.isCorrect ? _output.totalNonSwitchHits + 1 : _output.totalNonSwitchHits : _output.totalNonSwitchHits;
        _output.totalNonSwitchMisses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchMisses : !result.isCorrect ? _output.totalNonSwitchMisses + 1 : _output.totalNonSwitchMisses : _output.totalNonSwitchMisses;
        _output.totalNonSwitchNoResponses = !result.isSwitchTrial ? result.timedOut ? _output.totalNonSwitchNoResponses + 1 : _output.totalNonSwitchNoResponses : _output.totalNonSwitchNoResponses;
        _nonSwitchHitTotalReactionTime = !result.isSwitchTrial ? result.timedOut || !result.isCorrect ? _nonSwitchHitTotalReactionTime + 0 : _nonSwitchHitTotalReactionTime + (result.responseTime - result.presentationTime) : _nonSwitchHitTotalReactionTime + 0;     
    }

    /// <summary>
    /// Get an instance of an output for this accumulator
    /// </summary>
    /// <returns></returns>
    protected override EFMatAccumulatorOutput CreateOutputObject()
    {
        // Called by AddResults on first use, so the accumulator's output is always of the
        // rule-switch type.
        return new EFMatRuleSwitchAccumulatorOutput();
    }

    /// <summary>
    /// Get the overall output for the instance as an EFMatRuleSwitchAccumulatorOutput
    /// </summary>
    /// <returns></returns>
    public override TaskPattern.ITaskAccumulatorOutput Output()
    {
        // Accuracy is hits over hits, misses and no-responses of the group: 3 hits, 1 miss and 1
        // timeout give 3 / 5 = 0.6; no hits gives 0 without dividing.
        _output.totalColorHitAccuracy = _output.totalColorHits == 0 ? 0f : (float)_output.totalColorHits / (float)(_output.totalColorHits + _output.totalColorMisses + _output.totalColorNoResponses);
        // The mean is the hit-time sum over the hit count: color hits of 400, 500 and 600 ms give
        // 1500 / 3 = 500; a zero sum gives 0, so an empty group needs no division.
        _output.totalColorHitAverageReactionTime = _colorHitTotalReactionTime == 0 ? 0 : _colorHitTotalReactionTime / _output.totalColorHits;
        _output.totalShapeHitAccuracy = _output.totalShapeHits == 0 ? 0f : (float)_output.totalShapeHits / (float)(_output.totalShapeHits + _output.totalShapeMisses + _output.totalShapeNoResponses);
        _output.totalShapeHitAverageReactionTime = _shapeHitTotalReactionTime == 0 ? 0 : _shapeHitTotalReactionTime / _output.totalShapeHits;
        _output.totalSwitchHitAccuracy = _output.totalSwitchHits == 0 ? 0f : (float)_output.totalSwitchHits / (float)(_output.totalSwitchHits + _output.totalSwitchMisses + _output.totalSwitchNoResponses);
        _output.totalSwitchHitAverageReactionTime = _switchHitTotalReactionTime == 0 ? 0 : _switchHitTotalReactionTime / _output.totalSwitchHits;
        _output.totalNonSwitchHitAccuracy = _output.totalNonSwitchHits == 0 ? 0f : (float)_output.totalNonSwitchHits / (float)(_output.totalNonSwitchHits + _output.totalNonSwitchMisses + _output.totalNonSwitchNoResponses);
        _output.totalNonSwitchHitAverageReactionTime = _nonSwitchHitTotalReactionTime == 0 ? 0 : _nonSwitchHitTotalReactionTime / _output.totalNonSwitchHits;
        // The overall figures use the correct and incorrect totals in the same way as the
        // per-group figures.
        _output.totalHitAccuracy = _output.totalCorrect == 0 ? 0f : (float)_output.totalCorrect / (float)(_output.totalCorrect + _output.totalIncorrect + _output.totalNoResponse);
        _output.totalHitAverageReactionTime = _totalHitReactionTime == 0 ? 0 : _totalHitReactionTime / _output.totalCorrect;
        // Derived values are recomputed from the running tallies on each call, so Output can be
        // called more than once; each call re-sorts the lists in place.
        _output.colorHitMedianReactionTime = CalculateMedianResponseTime(colorHitResponseTimesMS);
        _output.shapeHitMedianReactionTime = CalculateMedianResponseTime(shapeHitResponseTimesMS);
        _output.switchHitMedianReactionTime = CalculateMedianResponseTime(switchHitResponseTimesMS);
        _output.nonSwitchHitMedianReactionTime = CalculateMedianResponseTime(nonSwitchHitResponseTimesMS);
        _output.totalHitMedianReactionTime = CalculateMedianResponseTime(totalHitResponseTimesMS);

        return _output;
    }

    /// <summary>
    /// Sets the trial whose problem type DoAddResults uses to pick the color or shape counters.
    /// </summary>
    public void SetTrialData(EFMatCongruencyDatasetItem trialData)
    {
        _trialData = trialData;
    }

    /// <summary>
    /// Calculates the median reaction time for successfully solved problems.
    /// </summary>
    /// <param name="responseTimesMS">A list of response times; it is sorted in place.</param>
    /// <returns>The median reaction time in milliseconds.</returns>
    private double CalculateMedianResponseTime(List<double> responseTimesMS)
    {
        // An empty list gives a median of 0, the same value as a group without hits.
        if (responseTimesMS.Count == 0)
        {
            return 0; // No data in the list.
        }

        // Sorting changes the caller's list; the order in which times were added is not kept.
        responseTimesMS.Sort();

        // Calculate the median.
        if (responseTimesMS.Count % 2 == 1)
        {
            // If the count is odd, the median is the middle value in the list.
            return responseTimesMS[responseTimesMS.Count / 2];
        }
        else
        {
            // If the count is even, the median is the average of the two middle values.
            return (responseTimesMS[(responseTimesMS.Count / 2) - 1] + responseTimesMS[responseTimesMS.Count / 2]) / 2.0;
        }
    }
}

/// <summary>
/// Counts and statistics for the whole run, overall, per rule (color, shape) and per
/// switch/non-switch group; rates are float, times are double milliseconds.
/// </summary>
public class EFMatRuleSwitchAccumulatorOutput : EFMatAccumulatorOutput
{
    public int totalTrials = 0;
    public int totalCorrect = 0;
    public int totalIncorrect = 0;
    public int totalNoResponse = 0;
    public float totalHitAccuracy = 0f;
    public double totalHitAverageReactionTime = 0;
    public double totalHitMedianReactionTime = 0;
    public int totalColorHits = 0;
    public int totalColorMisses = 0;
    public int totalColorNoResponses = 0;
    public float totalColorHitAccuracy = 0f;
    public double totalColorHitAverageReactionTime = 0;
    public int totalShapeHits = 0;
    public int totalShapeMisses = 0;
    public int totalShapeNoResponses = 0;
    public float totalShapeHitAccuracy = 0f;
    public double totalShapeHitAverageReactionTime = 0;
    public int totalSwitchHits = 0;
    public int totalSwitchMisses = 0;
    public int totalSwitchNoResponses = 0;
    public float totalSwitchHitAccuracy = 0f;
    public double totalSwitchHitAverageReactionTime = 0;
    public int totalNonSwitchHits = 0;
    public int totalNonSwitchMisses = 0;
    public int totalNonSwitchNoResponses = 0;
    public float totalNonSwitchHitAccuracy = 0f;
    public double totalNonSwitchHitAverageReactionTime = 0;
    public double colorHitMedianReactionTime = 0;
    public double shapeHitMedianReactionTime = 0;
    public double switchHitMedianReactionTime = 0;
    public double nonSwitchHitMedianReactionTime = 0;
}

/// <summary>
/// EFMatRuleSwitchSummaryLogger creates a LightJson.JsonObject
/// that summarizes the test results.
/// </summary>
public class EFMatRuleSwitchSummaryLogger : EFMat.EFMatSummaryLogger
{
    public override void Finalize(TaskPattern.ITaskAccumulatorOutput accumulatorOutput)
    {
        // The output must be the rule-switch type filled by the accumulator's Output, since every
        // field below is read from it.
        EFMatRuleSwitchAccumulatorOutput output = accumulatorOutput as EFMatRuleSwitchAccumulatorOutput;
        
        // The summary is added to the battery log under the logger's name and start time.
        BatteryLog batteryLog = LogManager.GetBatteryLog();
        string scriptName = logName;
        double startTimeMs = startTime;
        LightJson.JsonObject summaryLogData = new LightJson.JsonObject();
        

        // Run parameters are logged next to the results so each summary records the settings that
        // produced it.
        summaryLogData.Add("Parameters", serializedScriptContext);

        summaryLogData.Add("TotalTrials", output.totalTrials);
        summaryLogData.Add("ColorHits", output.totalColorHits);
        summaryLogData.Add("ColorMisses", output.totalColorMisses);
        summaryLogData.Add("ColorNoResponse", output.totalColorNoResponses);
        summaryLogData.Add("ColorHitAccuracy", output.totalColorHitAccuracy);
        summaryLogData.Add("ColorHitAverageReactionTime", output.totalColorHitAverageReactionTime);
        summaryLogData.Add("ColorHitMedianReactionTime", output.colorHitMedianReactionTime);
        summaryLogData.Add("ShapeHits", output.totalShapeHits);
        summaryLogData.Add("ShapeMisses", output.totalShapeMisses);
        summaryLogData.Add("ShapeNoResponse", output.totalShapeNoResponses);
        summaryLogData.Add("ShapeHitAccuracy", output.totalShapeHitAccuracy);
        summaryLogData.Add("ShapeHitAverageReactionTime", output.totalShapeHitAverageReactionTime);
        summaryLogData.Add("ShapeHitMedianReactionTime", output.shapeHitMedianReactionTime);
        summaryLogData.Add("SwitchHits", output.totalSwitchHits);
        summaryLogData.Add("SwitchMisses", output.totalSwitchMisses);
        summaryLogData.Add("SwitchNoResponse", output.totalSwitchNoResponses);
        summaryLogData.Add("SwitchHitAccuracy", output.totalSwitchHitAccuracy);
        summaryLogData.Add("SwitchHitAverageReactionTime", output.totalSwitchHitAverageReactionTime);
        summaryLogData.Add("SwitchHitMedianReactionTime", output.switchHitMedianReactionTime);
        summaryLogData.Add("NonSwitchHits", output.totalNonSwitchHits);
        summaryLogData.Add("NonSwitchMisses", output.totalNonSwitchMisses);
        summaryLogData.Add("NonSwitchNoResponse", output.totalNonSwitchNoResponses);
        summaryLogData.Add("NonSwitchHitAccuracy", output.totalNonSwitchHitAccuracy);
        summaryLogData.Add("NonSwitchHitAverageReactionTime", output.totalNonSwitchHitAverageReactionTime);
        summaryLogData.Add("NonSwitchHitMedianReactionTime", output.nonSwitchHitMedianReactionTime);

        summaryLogData.Add("TotalHits", output.totalCorrect);
        summaryLogData.Add("TotalMisses", output.totalIncorrect);
        summaryLogData.Add("TotalNoResponse", output.totalNoResponse);
        summaryLogData.Add("TotalHitAccuracy", output.totalHitAccuracy);
        summaryLogData.Add("TotalHitAverageReactionTime", output.totalHitAverageReactionTime);
        summaryLogData.Add("TotalHitMedianReactionTime", output.totalHitMedianReactionTime);

        // Start time is the logger's stored start time; end time is read from the clock when the
        // summary is written.
        summaryLogData.Add("StartTime", startTime);
        summaryLogData.Add("EndTime", Epoch.Time);

        // Logging happens once, when the whole JsonObject has been built.
        batteryLog.LogJsonObject(scriptName, startTimeMs, summaryLogData);
    }
}

public class EFMatRuleSwitchTrialLogger : EFMat.EFMatTrialLogger
{
    /// <summary>
    /// Log that receives the start, per-trial and end events; AddResults creates it if
    /// BeginTrialLogger has not run yet.
    /// </summary>
    private GeneralPartLog TrialLog;
    /// <summary>
    /// Source of the trial index and trial properties for each log entry; SetItemConfig must set it
    /// before AddResults runs.
    /// </summary>
    private EFMatRuleSwitchItemConfigurator itemConfigurator;

    public override void BeginTrialLogger()
    {
        string stimName = "EFMatRuleSwitch";

        // A new general log named after the task is created with the stage info and script
        // context, then a start event with the current time is written.
        TrialLog = LogManager.CreateGeneralLog(stimName, serializedStageInfo, serializedScriptContext, null, false);

        TrialLog.LogJsonObject(new LightJson.JsonObject
        {
            { "Event", "Start" },
            { "Time", Epoch.Time }
        });

    }

    public override void AddResults(TaskPattern.ITaskTrialResult taskTrialResult,
                                    TaskPattern.ITaskTrialOutput trialOutput)
    {
        EFMatRuleSwitchTaskTrialResult result = taskTrialResult as EFMatRuleSwitchTaskTrialResult;
        // When feedback time is included, the logged response time is the current clock time at
        // logging rather than the recorded response time, which also lengthens the logged reaction
        // time.
        double ResponseTime = includeFeedbackTimeInReactionTime ? Epoch.Time : result.responseTime;
        // Lazy start, so a missing BeginTrialLogger call still yields a start event before the
        // first trial.
        if (TrialLog == null)
        {
            BeginTrialLogger();
        }

        // Target and response properties are logged in the same order (color first, then shape),
        // and the reaction time is -1 for a timeout, so no-response trials stand apart from real
        // times.
        TrialLog.LogJsonObject(new LightJson.JsonObject
        {
            { "Event", "Trial" },
            { "TrialNumber", itemConfigurator.trialIndex },
            { "ProblemType", itemConfigurator.Trial().problemType.ToString() },
            { "TargetProp1", itemConfigurator.Trial().stimColor.ToString() },
            { "TargetProp2", itemConfigurator.Trial().stimShape.ToString() },
            { "IsCongruent", (itemConfigurator.Trial().trialType == EFMatCongruencyDatasetItem.TrialType.Congruent ? true : false) },
            { "ResponseProp1", result.response.Item3.ToString() },
            { "ResponseProp2", result.response.Item2.ToString() },
            { "IsCorrect", result.isCorrect },
            { "IsSwitchTrial", result.isSwitchTrial },
            { "PresentationTime", result.presentationTime },
            { "ResponseTime", ResponseTime },
            { "ReactionTime", result.timedOut ? -1 : ResponseTime - result.presentationTime },
            { "IsNoResponse", result.timedOut }
        });
    }

    /// <summary>
    /// Writes the closing event with the current time; it expects TrialLog to exist already.
    /// </summary>
    public override void EndTrialLogger()
    {
        TrialLog.LogJsonObject(new LightJson.JsonObject
        {
            { "Event", "End" },
            { "Time", Epoch.Time }
        });
    }

    /// <summary>
    /// Links the logger to the configurator whose current trial it reads in AddResults.
    /// </summary>
    public void SetItemConfig(EFMatRuleSwitchItemConfigurator itemConfig)
    {
        itemConfigurator = itemConfig;
    } 
}
}
