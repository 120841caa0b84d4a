/*
 * Property group for the runner game. The attributes declare each editable field with label,
 * default and bounds, and the properties bind to them by key. It names the game scene to load and
 * holds streak and trial counts, feedback volume in decibels, post-stimulus interval settings and
 * the pause between streaks.
 */
#nullable enable

using ForagingTask;
using ForagingTask.Gamified;
using LightJson;
using UnityEngine;
using RALNOFEN.Parameters;
using RandomOnlineControl;

[PropertyChoiceTitle("Runner", "Runner")]
[BoolDisplay("UnloadGameSceneOnFinish", "Unload game scene when done", true)]
[IntFieldDisplay("TrialsPerStreak", "Number of trials per streaks", 3, 1)]
[IntFieldDisplay("Streaks", "Number of streaks", 5, 1)]
[DoubleFieldDisplay("FeedbackVolumeDB", "Feedback Volume", -20.0, -80.0, 0.0, "dB")]
[DoubleFieldDisplay("TimeBetweenStreaks", "Time between streaks", 500, 0, 10000, "ms")]
[DoubleFieldDisplay("postStimIntervalStartValue", "Post Stimulus Interval at start (reaction time)", 500, double.MinValue, double.MaxValue, "ms")]
[DoubleFieldDisplay("postStimIntervalMin", "Post Stimulus Interval Min", 500, double.MinValue, double.MaxValue, "ms")]
[DoubleFieldDisplay("postStimIntervalMax", "Post Stimulus Interval Max", 2000, double.MinValue, double.MaxValue, "ms")]
[IntFieldDisplay("postStimIntervalUpdateRate", "Post Stimulus Interval update rate", 10, int.MinValue, int.MaxValue, "trials")]
public class RunnerGamifiedPropertyGroup : CommonGamifiedPropertyGroup
{
	/// <summary>
	/// The scene loaded for this group; a subclass overrides it to load another scene.
	/// </summary>
	public override string GameSceneName => "GamifiedRunnerTaskScene";
	[DisplayInputField("UnloadGameSceneOnFinish")]
	public override bool UnloadGameSceneOnFinish { get; set; }
	[AppendSelection(typeof(GameOptionCollectionRunner))]
	public GameOptionCollectionRunner? GameOptionCollection { get; set; }

	[DisplayInputField("Streaks")]
	public int Streaks { get; set; } = 5;

	[DisplayInputField("TrialsPerStreak")]
	public int TrialsPerStreak { get; set; } = 3;

	[DisplayInputField("FeedbackVolumeDB")]
	public double FeedbackVolumeDB { get; set; }

	[DisplayInputFieldKey("FeedbackVolumeDB")]
	public string? FeedbackVolumeDBKey { get; set; }

	public float GetFeedbackVolumeLinear()
	{
		// Converts decibels to linear gain as 10^(dB/20), so the default -20 dB gives 0.1 and 0 dB
		// gives 1. Clamping keeps the result between 0 and 1.
		float linearVolume = Mathf.Pow(10f, (float) this.FeedbackVolumeDB / 20f);
		return Mathf.Clamp01(linearVolume);
	}

	/* ------------------------Post Stimulus Interval-------------------------- */
	[DisplayInputField("postStimIntervalStartValue")]
	public double postStimIntervalStartValue { get; set; }
	[DisplayInputField("postStimIntervalMin")]
	public double postStimIntervalMin { get; set; }
	[DisplayInputField("postStimIntervalMax")]
	public double postStimIntervalMax { get; set; }
	[DisplayInputField("postStimIntervalUpdateRate")]
	public int postStimIntervalUpdateRate { get; set; }
	/// <summary>
	/// Current interval in ms, a plain field with no display attribute. ObstacleSpawner divides it
	/// by 1000 to get the reaction time.
	/// </summary>
	public double postStimInterval;


	/* ---------------------------------------------------------- */
	[DisplayInputField("TimeBetweenStreaks")]
	public double TimeBetweenStreaks { get; set; }
}
