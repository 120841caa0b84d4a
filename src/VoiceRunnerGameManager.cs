/*
 * Runs the voice variant of the runner game. A spawned player runs toward one obstacle per trial.
 * The manager plays the trial's audio as the player nears the obstacle, and the obstacle collects
 * the spoken or tapped response. The task framework drives it through overrides: SetupScene
 * configures the level and feedback audio, SetupTask chooses the tutorial or the HUD,
 * SetupTrialStimulus stores the clips, and SetupTrialResponse spawns the obstacle. The player
 * arrives later through the spawn event, so most player calls check for null first. Response
 * callbacks, the stimulus-time callback and the score are kept in fields between trials.
 */
using RALNOFEN.Audio;
using RALNOFEN.Localization;
using RALNOFEN.Scripting;
using DirectionTask.Input;
using GamifiedTask;
using UnityEngine;
using GamifiedRunnerTask;
using System;
using TaskPattern;
using RALNOFEN.Utility;
using MoreMountains.Tools;
using MoreMountains.InfiniteRunnerEngine;
using Stimuli.BKBSentences;
using System.Collections;
using GamifiedRunnerTask.Events;
using System.Linq;
using System.Collections.Generic;
using RALNOFEN.Localization.EasyLocalization;
using VoiceTask;

public class VoiceRunnerGameManager : GamifiedTask.GameManager,
MMEventListener<RALNOFENPlayerSpawnEvent>
{

	/// <summary>
	/// Makes the first obstacle wait one second through DoStartDelay. Later trials spawn at once.
	/// </summary>
	private bool firstTrial = true;

	private IBGCStream[] audioStimulus;
	private RALNOFENClipPlayer ralnoFenClipPlayer;
	[SerializeField] private GameObject endScreenPopUp;
	[SerializeField] private GameObject ObstaclePrefab;
	[SerializeField] private Transform obstacleSpawnPoint;
	[SerializeField] private Camera gameCamera;
	[SerializeField] private GameObject HUD;

	[Header("Audio")]

	[Tooltip("The AudioSource that plays the feedback sound effects. If left blank, will be created at runtime.")]
	[SerializeField] private AudioSource m_feedbackAudioSource = null;

	[Tooltip("The sound effect that plays on a success.")]
	[SerializeField]
	private AudioClip m_goodClip = null;

	[Tooltip("The sound effect that plays on a fail.")]
	[SerializeField]
	private AudioClip m_badClip = null;

	/// <summary>
	/// Both casts assume the stage's info and properties are runner types. RunnerProperties is null
	/// when stageInfo is null.
	/// </summary>
	private IRunnerStageInfo RunnerStageInfo => (IRunnerStageInfo)stageInfo;
	private RunnerGamifiedPropertyGroup RunnerProperties => (RunnerGamifiedPropertyGroup)stageInfo?.GamifiedProperties;


	MoreMountains.InfiniteRunnerEngine.ListenRunner player;
	GamifiedRunnerTaskParticleElements particleElements;

	GamifiedRunnerTaskResponseElementsBKB currentObstacle;

	float score;
	System.Action<int> callback;
	System.Action<double> stimTimeCallback;

	private float baseSpeed;

	protected override void Awake()
	{
		base.Awake();
		ralnoFenClipPlayer = GetComponent<RALNOFENClipPlayer>();

		// All children placed under this object in the scene are destroyed on Awake. The player
		// and obstacles are parented here only after that.
		foreach (Transform child in transform)
		{
			Destroy(child.gameObject);
		}
	}

	protected override void SubscribeToEvents()
	{
		base.SubscribeToEvents();

		// Stimulus and response timing callbacks arrive as task events, not through the trial
		// overrides.
		TaskEventManager.Instance.Subscribe<System.Action<double>>(TaskEvent.AddListenerCustom, AddStimulusTimeCallback);
		TaskEventManager.Instance.Subscribe<System.Action<double>>(TaskEvent.AddListenerCustom2, AddResponseTimeCallback);

		this.MMEventStartListening<RALNOFENPlayerSpawnEvent>();

	}

	protected override void UnsubscribeFromEvents()
	{
		base.UnsubscribeFromEvents();

		TaskEventManager.Instance.Unsubscribe<System.Action<double>>(TaskEvent.AddListenerCustom, AddStimulusTimeCallback);
		TaskEventManager.Instance.Unsubscribe<System.Action<double>>(TaskEvent.AddListenerCustom2, AddResponseTimeCallback);

		// Stop any running coroutines.
		StopAllCoroutines();
	}

	protected override void OnEnable()
	{
		base.OnEnable();

		this.MMEventStartListening<RALNOFENPlayerSpawnEvent>();
	}

	protected override void OnDisable()
	{
		base.OnDisable();

		this.MMEventStopListening<RALNOFENPlayerSpawnEvent>();
	}

	void Update()
	{
		// In any mode other than Tap, the whole of Update is skipped, including the stimulus
		// trigger below. Without stage info, Tap behaviour is assumed.
		if (RunnerStageInfo != null && RunnerStageInfo.InputMode != InputMode.Tap)
			return;

		if (Input.GetMouseButtonDown(0))
		{
			// you first need to calculate the Z depth relative to the camera
			Vector3 pos = Input.mousePosition;
			// The click is projected 4.5 units in front of the camera and lowered by 1.5. The
			// larger absolute axis picks the direction. For example, (2, 0.5) gives Right and
			// (0.3, -1) gives Down.
			pos.z = 4.5f;
			// then convert the above to a world space:
			Vector3 realPos = gameCamera.ScreenToWorldPoint(pos);
			realPos.y -= 1.5f;

			if (Mathf.Abs(realPos.x) > Mathf.Abs(realPos.y))
			{
				if (realPos.x > 0)
					player.RightStart();
				else
					player.LeftStart();
			}
			else
			{
				if (realPos.y > 0)
					player.UpStart();
				else
					player.DownStart();
			}
		}

		// The stimulus starts once the player is closer than the distance it covers during
		// reaction time plus stimulus length. With 0.5 s + 2 s at speed 10, that is 25 units.
		// hasPlayed allows only one play per obstacle.
		if (currentObstacle &&
			!hasPlayed &&
			Vector3.Distance(player.transform.position, currentObstacle.transform.position) <
			(currentObstacle.GetReactionTime() + GetTotalDuration()) * LevelManager.Instance.Speed)
		{
			PlayTrialStimulus();
			hasPlayed = true;
		}
	}

	protected override void SetupScene(IGamifiedTaskStageInfo stageInfo)
	{
		base.SetupScene(stageInfo);

		LevelManager.Instance.SetupScene(RunnerStageInfo, RunnerProperties);

		// The game ends when the level reports game over, through EndGame.
		LevelManager.Instance.OnGameOver.AddListener(() => EndGame());

		// Saved so that Pause can restore the speed after setting it to 0.
		baseSpeed = LevelManager.Instance.Speed;

		// The start value is clamped into range. For example, a start of 800 with limits 200 to
		// 600 gives 600.
		RunnerProperties.postStimInterval = System.Math.Clamp(RunnerProperties.postStimIntervalStartValue, RunnerProperties.postStimIntervalMin, RunnerProperties.postStimIntervalMax);
		ObstacleSpawner.Setup(RunnerStageInfo, RunnerProperties);

		// An audio source is created under this object when none was assigned. It is zeroed
		// locally and set not to loop so each feedback clip plays once.
		if (m_feedbackAudioSource == null)
		{
			m_feedbackAudioSource = new GameObject("Audio Feedback Player").AddComponent<AudioSource>();
			m_feedbackAudioSource.transform.SetParent(transform);

			// Reset the transform to get it in line with everything else.
			m_feedbackAudioSource.transform.localPosition = Vector3.zero;
			m_feedbackAudioSource.transform.localEulerAngles = Vector3.zero;
			m_feedbackAudioSource.transform.localScale = Vector3.one;

			// Make sure that the looping is disabled.
			m_feedbackAudioSource.loop = false;
		}

		m_feedbackAudioSource.volume = RunnerProperties.GetFeedbackVolumeLinear();
		// The player may not have spawned yet. OnMMEvent sets the same volume when it does.
		if (player != null)
			player.SetFeedbackVolume(RunnerProperties.GetFeedbackVolumeLinear());
	}

	protected override void SetupTask(IGamifiedTaskStageInfo stageInfo, ITaskConfig taskConfig)
	{
		base.SetupTask(stageInfo, taskConfig);

		// Input modes other than Tap switch the level to swipe controls.
		if (RunnerStageInfo.InputMode != InputMode.Tap)
			LevelManager.Instance.ManageControlScheme(LevelManager.Controls.Swipe);

		LevelManager.Instance.ApplyConfiguration(RunnerProperties);

		if (RunnerStageInfo.EnableTutorial)
		{
			SetupTutorial();
		}
		else
		{
			HUD.SetActive(true);
			if (player != null)
			{
				player.ApplyConfiguration(DirectionMode.None);
				player.DisableMovement();
			}
		}
	}

	private void SetupTutorial()
	{
		// The tutorial manager being enabled later stops SetupTrialResponse from spawning
		// obstacles.
		tutorialManager.enabled = true;

		tutorialManager.Initialize(BKBSentencesLibrary.Instance.GetTutorialJson(), this);

		HUD.SetActive(false);

	}

	protected override void SetupTrialResponse(ITaskViewConfig config)
	{
		// While the tutorial is active, no obstacle is spawned.
		if (tutorialManager.enabled)
		{
			return;
		}

		if (firstTrial)
		{
			StartCoroutine(DoStartDelay(config));
			firstTrial = false;
			return;
		}

		SpawnObstacle(((VoiceTaskResponseViewConfig)config).responses);
		if (player != null)
		{
			player.ApplyConfiguration(DirectionMode.None);
			player.DisableMovement();
		}

	}

	bool hasPlayed;

	/// <summary>
	/// If no obstacle exists yet, the callback is stored and SpawnObstacle attaches it to the next
	/// obstacle.
	/// </summary>
	protected override void AddListeners(Action<int> callback)
	{
		if (currentObstacle == null)
		{
			this.callback = callback;
			return;
		}

		currentObstacle.AddListeners(callback);
	}

	protected override void ShowTrialFeedback(ITaskTrialFeedbackProperties feedback)
	{
		bool result = ((VoiceTaskFeedbackProperties)feedback).GetResult();

		particleElements.ShowFeedback(result);
		currentObstacle.SuccessFeedback(result);

		// Each result moves the score by 0.2, kept between 0 and 1. A failure at 0 stays 0, and
		// three successes from 0 reach about 0.6.
		score += result ? 0.2f : -0.2f;
		score = Mathf.Clamp01(score);
		ScoreCalculator.InvokeScoreChange(score);

		m_feedbackAudioSource.PlayOneShot(result ? m_goodClip : m_badClip);
	}

	protected override void PlayTrialStimulus()
	{
		// The stimulus time is reported before the null check, so a time is recorded even when
		// there is no audio to play.
		stimTimeCallback(Epoch.Time);

		player.ApplyConfiguration(DirectionMode.None);

		if (audioStimulus == null)
		{
			Debug.Log("no stimulus");
			return;
		}
		else
		{
			Debug.Log("Play stimulus");
		}
		StartCoroutine(DoPlayAudioStimulus());

		if (particleElements)
		{
			particleElements.PlayStimulus(GetTotalDuration());
		}


	}

	/// <summary>
	/// Plays the clips one after another, waiting each frame until the player stops. Each stream is
	/// reset so it starts from the beginning. Null entries are skipped.
	/// </summary>
	IEnumerator DoPlayAudioStimulus()
	{
		foreach (var clip in audioStimulus)
		{
			if (clip == null)
				continue;
			ralnoFenClipPlayer.Stop();
			clip.Reset();
			ralnoFenClipPlayer.PlayStream(clip);
			while (ralnoFenClipPlayer.IsPlaying)
			{
				yield return null;
			}
		}
	}

	/// <summary>
	/// Any clip whose duration is unknown counts as 3 seconds. For example, one 1.2 s clip plus a
	/// null entry gives 4.2. With no stimulus at all it returns 3.
	/// </summary>
	private float GetTotalDuration()
	{
		if (audioStimulus == null)
			return 3;

		float totalDuration = 0;

		foreach (var clip in audioStimulus)
		{
			totalDuration += clip != null ? (float)clip.Duration() : 3;
		}

		return totalDuration;
	}

	public void OnMMEvent(RALNOFENPlayerSpawnEvent spawnEvent)
	{
		// Only the first spawned character is used, and it must be a ListenRunner or the cast
		// throws.
		if (!spawnEvent.SpawnedCharacters.Any())
		{
			Debug.LogError($"Expected a playable character in the {nameof(spawnEvent.SpawnedCharacters)} collection but no entries found. Ensure that whatever is triggering the {nameof(RALNOFENPlayerSpawnEvent)} is including valid data.");
			return;
		}

		PlayableCharacter spawnedCharacter = spawnEvent.SpawnedCharacters.First();
		Debug.Log("PLAYER SPAWN");
		player = (ListenRunner)spawnedCharacter;
		player.transform.SetParent(transform);
		particleElements = spawnedCharacter.GetComponentInChildren<GamifiedRunnerTaskParticleElements>();

		// Stage-specific volume and direction are applied only when properties already exist.
		// Movement is disabled either way until a trial enables it.
		if (RunnerProperties != null)
		{
			player.SetFeedbackVolume(RunnerProperties.GetFeedbackVolumeLinear());
			player.ApplyConfiguration(RunnerStageInfo.StimulusDirection.DirectionMode);
		}

		player.DisableMovement();
	}

	protected override void EndGame()
	{
		base.EndGame();
		// Stops receiving spawn events and shows the end screen.
		this.MMEventStopListening<RALNOFENPlayerSpawnEvent>();
		endScreenPopUp.SetActive(true);
	}

	protected override void SetupTrialStimulus(ITaskViewConfig config)
	{
		// A null config keeps the previous trial's clips.
		if (config == null)
			return;

		audioStimulus = ((VoiceTaskStimulusViewConfig)config).GetStimulus();
	}

	protected override void NextTask(bool confirmedQuit)
	{
		GamifiedOptionEndRunner endRunnerOption = RunnerProperties.GameOptionCollection.GetFirstOfType<GamifiedOptionEndRunner>();
		Debug.Log("next task");
		// When the player has not quit and an end-runner option exists, the base flow is not
		// called. The end screen appears only if ShowEndScreen is set; otherwise this call does
		// nothing.
		if (!confirmedQuit && endRunnerOption != null)
		{
			if (endRunnerOption.ShowEndScreen)
			{
				endScreenPopUp.SetActive(true);
			}
		}
		else
		{
			base.NextTask(confirmedQuit);
		}
	}

	private void SpawnObstacle(string[] responses)
	{
		// The obstacle is placed as far ahead as the player travels in the response period.
		// Example: a 500 ms post-stimulus interval, 1000 ms inter-trial time and a 2 s stimulus at
		// speed 10 give 3.5 s, so 35 units ahead.
		float playerDelay = (float)RunnerProperties.postStimInterval / 1000;
		float responsePeriod = (float)RunnerStageInfo.TrialIntervalMs.GetInterTrialTime() / 1000 + playerDelay;
		responsePeriod += GetTotalDuration();
		var newObstacle = Instantiate(ObstaclePrefab,
			new Vector3(0, obstacleSpawnPoint.position.y, player.transform.position.z + LevelManager.Instance.Speed * responsePeriod),
			ObstaclePrefab.transform.rotation);

		newObstacle.transform.SetParent(obstacleSpawnPoint);
		currentObstacle = newObstacle.GetComponent<GamifiedRunnerTaskResponseElementsBKB>();
		currentObstacle.SetResponses(responses);
		currentObstacle.SetPlayer(player);
		float timeOutTime = (float)RunnerStageInfo.TimeOutTime.GetTimeOutTime() / 1000f;
		// The timeout applies only if it is enabled and longer than the reaction delay. For
		// example, 0.3 s against a 0.5 s delay is ignored.
		bool useTimeOut = (RunnerStageInfo.UseTimeOut && timeOutTime > playerDelay);
		currentObstacle.SetReactionTime(playerDelay);
		currentObstacle.StopBeforeObstacle(useTimeOut, timeOutTime);
		currentObstacle.AddListeners(callback);

		// Lets Update trigger the stimulus for this new obstacle.
		hasPlayed = false;
	}

	IEnumerator DoStartDelay(ITaskViewConfig config)
	{
		yield return new WaitForSeconds(1);
		SpawnObstacle(((VoiceTaskResponseViewConfig)config).responses);
		if (player != null)
		{
			player.ApplyConfiguration(DirectionMode.None);
			player.DisableMovement();
		}
	}

	public ListenRunner GetPlayer()
	{
		return player;
	}

	/// <summary>
	/// Unlocking reapplies the None direction configuration, and locking disables movement. Both
	/// assume the player has spawned.
	/// </summary>
	public override void LockInput(bool b)
	{
		base.LockInput(b);
		if (!IsInputLocked)
		{
			player.ApplyConfiguration(DirectionMode.None);
		}
		else
		{
			player.DisableMovement();
		}
	}

	public override string GetInputString()
	{
		if (RunnerStageInfo.InputMode != InputMode.Tap)
		{
			return "Swipe";
		}

		return "Tap";
	}

	public override void Pause(bool b)
	{
		base.Pause(b);
		// Pausing sets the level speed to 0. Resuming restores the speed saved in SetupScene.
		LevelManager.Instance.SetSpeed(IsPaused ? 0 : baseSpeed);

	}

	private void AddResponseTimeCallback(Action<double> callback)
	{
		// If the player has not spawned when the event arrives, the callback is dropped.
		if (player)
		{
			player.SetResponseCallback(callback);
			Debug.Log("set response callback");
		}

	}
	private void AddStimulusTimeCallback(Action<double> callback)
	{
		stimTimeCallback = callback;
	}
}
