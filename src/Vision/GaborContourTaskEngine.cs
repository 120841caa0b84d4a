/*
 * Runs the contour task as a coroutine that BeginTask starts. The background grid is built once.
 * Each trial may re-randomize the background orientations, places a fresh circle of contour gabors
 * sized by the staircase value, fades everything in, and waits for a tap or MissTime. It then
 * scores a medal, feeds the staircase, logs the trial, shows the medal briefly and destroys the
 * circle. Finish destroys the background, writes the stage outputs, logs a summary and advances
 * the battery. The field tapped is shared between the click handlers and the coroutine. Setup must
 * run before BeginTask because it supplies the script context.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using GaborFunctions;
using LightJson;
using RALNOFEN.Parameters;
using RALNOFEN.Scripting;
using RALNOFEN.UI.Panels;
using RALNOFEN.Utility;
using Stimuli;
using UnityEngine;
using UnityEngine.UI;
using Vision.PART;
using Random = UnityEngine.Random;

namespace Vision
{
    /// <summary>
    /// The contour task: a field of gabors with a circle of aligned gabors hidden in it; the player
    /// taps a gabor of the circle. Found by GoldTime earns gold, by SilverTime silver, by MissTime
    /// bronze; a tap elsewhere or no tap is a miss. The staircase adapts the stage's parameter
    /// until ReversalCount reversals, MaxTrials trials or Duration seconds; the threshold and the
    /// medal counts go to the stage's outputs.
    /// </summary>
    public class GaborContourTaskEngine : ModePanel, IBatteryStageEntryPoint
    {
        /// <summary>
        /// An 8 by 6 grid gives 48 background gabors set 60 units apart. ContourElements is the
        /// circle's base count before the inducer multiplier, and FeedbackTime is in seconds,
        /// through WaitForSeconds.
        /// </summary>
        private const int FieldColumns = 8;
        private const int FieldRows = 6;
        private const float Spacing = 60f;
        private const int ContourElements = 8;
        private const float FeedbackTime = 0.5f;

        [SerializeField] private RectTransform field;
        [SerializeField] private Gabor gaborPrefab;
        [SerializeField] private Text promptText;
        [SerializeField] private Text feedbackText;

        private GaborContourTaskStageInfo stageInfo;
        private GlobalRuntimeContext scriptContext;
        private GeneralPartLog trialLog;
        /// <summary>
        /// The background persists across all trials, while the contour list is rebuilt and emptied
        /// in each trial.
        /// </summary>
        private readonly List<Gabor> background = new List<Gabor>();
        private readonly List<Gabor> contour = new List<Gabor>();
        /// <summary>
        /// Set by the first click of a trial and reset to null by the coroutine before each wait.
        /// </summary>
        private VisualStimulus tapped;
        /// <summary>
        /// An Epoch stamp used for the battery log entry in Finish.
        /// </summary>
        private double startTime;

        public void Setup(Guid contextId, GlobalRuntimeContext scriptContext, Action<FinishBatteryStageParams> finishCallback)
        {
            this.scriptContext = scriptContext;
        }

        public void SetBootstrapper(GeneralTaskBootstrapper bootstrapper) { }

        public void BeginTask(GeneralBatteryStageInfo stageInfo)
        {
            this.stageInfo = (GaborContourTaskStageInfo)stageInfo;
            // Needs the script context stored by Setup.
            this.stageInfo.InitializeParameters(scriptContext);
            startTime = Epoch.Time;
            trialLog = LogManager.CreateGeneralLog("GaborContourTask", this.stageInfo.Serialize(), scriptContext.Serialize());
            promptText.text = "Find the circle and tap one of its gabors.";
            feedbackText.text = "";
            StartCoroutine(RunTrials());
        }

        private IEnumerator RunTrials()
        {
            // The staircase supplies each trial's value and is told whether the circle was found.
            var staircase = new LayeredLinearStaircaseAlgorithm(stageInfo.Parameter, stageInfo.ReversalCount);
            var medals = new Dictionary<Medal, int> { [Medal.Gold] = 0, [Medal.Silver] = 0, [Medal.Bronze] = 0, [Medal.Miss] = 0 };
            // The time limit is checked only before each trial, so a trial that starts just before
            // Duration runs to its end.
            float start = Time.time;
            BuildBackground();
            for (int trial = 1; trial <= stageInfo.MaxTrials && !staircase.IsDone && Time.time - start < stageInfo.Duration; trial++)
            {
                // Trial 1 always randomizes the orientations; with any other regeneration setting,
                // the background keeps those first orientations.
                if (trial == 1 || stageInfo.Regeneration == ContourRegeneration.Orientation)
                {
                    foreach (Gabor gabor in background) SetOrientation(gabor, Random.Range(0f, 180f));
                }
                // The value is read before Record, so the log shows the value the trial was
                // actually shown with.
                double value = staircase.Value;
                PlaceContour(value);

                tapped = null;
                float shown = Time.time;
                // Runs once per frame until a tap arrives or MissTime has passed since the circle
                // appeared.
                while (tapped == null && Time.time - shown < stageInfo.MissTime)
                {
                    // With FadeInTime 0.5, alpha is 0.5 after 0.25 seconds and 1 from 0.5 seconds
                    // on; a FadeInTime of zero or less shows the gabors fully opaque at once.
                    float fade = stageInfo.FadeInTime > 0 ? Mathf.Clamp01((Time.time - shown) / (float)stageInfo.FadeInTime) : 1f;
                    foreach (Gabor gabor in background.Concat(contour)) gabor.Image.color = new Color(1, 1, 1, fade);
                    yield return null;
                }
                // Without a tap this is at least MissTime, but the log then records -1.
                double responseTime = Time.time - shown;
                // A tap on a background gabor, or no tap at all, counts as not found.
                bool found = tapped is Gabor g && contour.Contains(g);
                // The limits are inclusive. With GoldTime 1 and SilverTime 2, a find at 0.8
                // seconds earns gold, 1.5 silver and 2.5 bronze, provided MissTime exceeds 2.5.
                Medal medal = !found ? Medal.Miss
                    : responseTime <= stageInfo.GoldTime ? Medal.Gold
                    : responseTime <= stageInfo.SilverTime ? Medal.Silver
                    : Medal.Bronze;
                medals[medal]++;
                staircase.Record(found);

                trialLog.LogJsonObject(new JsonObject
                {
                    ["Trial"] = trial,
                    ["Time"] = Epoch.Time,
                    ["Parameter"] = stageInfo.Parameter.ToSerializationString(),
                    ["Value"] = value,
                    ["ContourElements"] = contour.Count,
                    ["Tapped"] = tapped != null,
                    ["Found"] = found,
                    ["ResponseTime"] = tapped != null ? responseTime : -1,
                    ["Medal"] = medal == Medal.Miss ? "Miss" : medal.ToString()
                });

                feedbackText.text = medal == Medal.Miss ? "Miss" : medal.ToString();
                // Destroy takes effect at the end of the frame, so the list is cleared now to give
                // the next PlaceContour an empty contour.
                foreach (Gabor gabor in contour) Destroy(gabor.gameObject);
                contour.Clear();
                yield return new WaitForSeconds(FeedbackTime);
                feedbackText.text = "";
            }
            Finish(staircase, medals);
        }

        private void Finish(LayeredLinearStaircaseAlgorithm staircase, Dictionary<Medal, int> medals)
        {
            foreach (Gabor gabor in background) Destroy(gabor.gameObject);
            background.Clear();

            // The outputs are set before PopulateScriptContextOutputs, so the script context
            // receives these values.
            stageInfo.ThresholdOut = staircase.Threshold;
            stageInfo.GoldCount = medals[Medal.Gold];
            stageInfo.SilverCount = medals[Medal.Silver];
            stageInfo.BronzeCount = medals[Medal.Bronze];
            stageInfo.MissCount = medals[Medal.Miss];
            stageInfo.PopulateScriptContextOutputs(scriptContext);

            var summary = new JsonObject
            {
                ["Parameter"] = stageInfo.Parameter.ToSerializationString(),
                ["Threshold"] = stageInfo.ThresholdOut,
                ["Reversals"] = staircase.Reversals,
                ["GoldCount"] = stageInfo.GoldCount,
                ["SilverCount"] = stageInfo.SilverCount,
                ["BronzeCount"] = stageInfo.BronzeCount,
                ["MissCount"] = stageInfo.MissCount,
                ["TrialLogName"] = trialLog.JsonFilename
            };
            // The trial log closes with an End event carrying the summary, and the same summary
            // goes to the battery log under the task start time.
            trialLog.LogJsonObject(new JsonObject { ["Event"] = "End", ["Time"] = Epoch.Time, ["Summary"] = summary });
            trialLog.CloseFile();
            LogManager.GetBatteryLog().LogJsonObject("GaborContourTask", startTime, summary);
            // Moves the battery on once logging has finished.
            BatteryManager.AdvanceBatteryStage();
        }

        /// <summary>
        /// The grid is centred on the field's origin: x runs over (column - 3.5) * 60, from -210 to
        /// 210, and y over (row - 2.5) * 60, from -150 to 150.
        /// </summary>
        private void BuildBackground()
        {
            for (int row = 0; row < FieldRows; row++)
            {
                for (int column = 0; column < FieldColumns; column++)
                {
                    background.Add(MakeGabor("Gabor " + (background.Count + 1),
                        new Vector2((column - (FieldColumns - 1) / 2f) * Spacing, (row - (FieldRows - 1) / 2f) * Spacing)));
                }
            }
        }

        /// <summary>
        /// The circle: its element count (Count, else the inducer multiplier times eight), its
        /// spacing (Distance) and the orientation jitter of its elements (Bumpiness) from the
        /// staircase value. Background gabors on its path are hidden for the trial.
        /// </summary>
        private void PlaceContour(double value)
        {
            // Count takes the truncated staircase value. Otherwise the count is eight times the
            // multiplier, rounded and kept at no less than 3: 1.5 gives 12, and 0.25 gives 2,
            // which is raised to 3.
            int count = stageInfo.Parameter == ContourAdaptiveParameter.Count
                ? (int)value
                : Mathf.Max(3, Mathf.RoundToInt(ContourElements * (float)stageInfo.InducerMultiplier));
            float distance = stageInfo.Parameter == ContourAdaptiveParameter.Distance ? (float)value : 1f;
            // For example, a Bumpiness value of 0.1 gives up to ±9 degrees of jitter.
            float jitter = stageInfo.Parameter == ContourAdaptiveParameter.Bumpiness ? (float)value * 90f : 0f;
            // The circumference is count * Spacing * distance, so neighbours sit about Spacing *
            // distance apart along the circle; 8 elements at distance 1 give a radius of 480 / 2π
            // ≈ 76.4.
            float radius = count * Spacing * distance / (2 * Mathf.PI);
            // The centre is offset by up to one spacing on each axis.
            var centre = new Vector2(Random.Range(-1f, 1f) * Spacing, Random.Range(-1f, 1f) * Spacing);

            foreach (Gabor gabor in background)
            {
                float fromCentre = (gabor.GetComponent<RectTransform>().anchoredPosition - centre).magnitude;
                // Gabors within 30 units of the circle's path are hidden. All others are re-shown,
                // which restores any hidden in the previous trial.
                gabor.gameObject.SetActive(Mathf.Abs(fromCentre - radius) > Spacing / 2);
            }
            for (int i = 0; i < count; i++)
            {
                float angle = 360f * i / count;
                var position = centre + radius * new Vector2(Mathf.Cos(angle * Mathf.Deg2Rad), Mathf.Sin(angle * Mathf.Deg2Rad));
                Gabor gabor = MakeGabor("Contour " + (i + 1), position);
                // Each element lies along the circle's tangent, its angle plus 90, with the jitter
                // added.
                SetOrientation(gabor, angle + 90f + Random.Range(-jitter, jitter));
                contour.Add(gabor);
            }
        }

        private Gabor MakeGabor(string name, Vector2 position)
        {
            Gabor gabor = Instantiate(gaborPrefab, field);
            gabor.name = name;
            gabor.GetComponent<RectTransform>().anchoredPosition = position;
            // Uses the prefab's own click component when it has one, and otherwise adds a logging
            // one.
            var click = gabor.GetComponent<VisualStimulusClickEvent>() ?? gabor.gameObject.AddComponent<LoggingStimulusClickEvent>();
            // ??= keeps only the first stimulus clicked, so later clicks in the same trial are
            // ignored.
            click.Clicked += stimulus => tapped ??= stimulus;
            return gabor;
        }

        /// <summary>
        /// Gabor orientations repeat every 180 degrees, so the angle is reduced modulo 180; for
        /// example, 270 becomes 90.
        /// </summary>
        private static void SetOrientation(Gabor gabor, float orientation) =>
            gabor.SetFeatures(0f, 1f, orientation % 180f, 0f, 4f);

        public override void FocusAcquired() { }

        public override void FocusLost() { }
    }
}
