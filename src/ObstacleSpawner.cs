/*
 * Spawns and tracks runner obstacles through static state shared by every instance. Setup must
 * supply the stage info and property group, and Start must capture the spawn point and prefabs,
 * before Spawn runs; the player comes from SetPlayer or SetupScene. Spawn places a streak of
 * obstacles spaced by speed times the per-trial delay. Update fires the trial stimulus event once
 * the front obstacle is close enough, and ShowFeedback gives feedback to that obstacle and moves
 * on to the next.
 */
using System.Collections.Generic;
using _TelmeMexCore.VoiceTaskDataSystem;
using ForagingTask.Gamified;
using MoreMountains.InfiniteRunnerEngine;
using MoreMountains.Tools;
using RandomOnlineControl.Interfaces;
using UnityEngine;

public class ObstacleSpawner : MonoBehaviour
{
	[SerializeField] private GameObject[] prefabs;
	[SerializeField] private Transform spawnPoint;
	/// <summary>
	/// Post-stimulus interval converted from ms to seconds; for example, 500 gives 0.5.
	/// </summary>
	public static float ReactionTime => (float)(properties.postStimInterval / 1000);
	private static bool hasPlayed;
	public static List<GamifiedRunnerTask.GamifiedRunnerTaskResponseElements> obstacles;
	private static Vector3 spawnPosition;
	private static GameObject[] prefabsStatic;
	private static IRunnerStageInfo stageInfo;
	public static float TimeOutTime => (float)stageInfo.TimeOutTime.GetTimeOutTime() / 1000;
	private static RunnerGamifiedPropertyGroup properties;
	private static ListenRunner player;
	private void Start()
	{
		obstacles = new List<GamifiedRunnerTask.GamifiedRunnerTaskResponseElements>();
		spawnPosition = spawnPoint.position;
		spawnPointStatic = spawnPoint;
		prefabsStatic = prefabs;
	}
	
	public static void Spawn(int amount)
	{
		if (prefabsStatic.Length == 0)
		{
			Debug.Log("ObstacleSpawner has no prefabs to spawn.");
			return;
		}

		Vector3 position = spawnPosition;

		// Seconds per trial: inter-trial time plus reaction time, plus the audio stimulus duration
		// or one second without audio. For example, 1000 ms, 500 ms and no audio give 2.5.
		float stimDelay = ((float) (stageInfo.TrialIntervalMs.GetInterTrialTime() / 1000)) + ReactionTime;
		if (GamifiedRunnerTask.RunnerGameManager.audioStimulus != null)
		{
			stimDelay += GamifiedRunnerTask.RunnerGameManager.GetTotalDuration();
		}
		else
		{
			stimDelay += 1; // 1 second after the trial ends. 
		}

		// A later streak starts after the last obstacle, further along z by the streak gap plus
		// one trial delay. The old obstacles are cleared first, so obstacles[i - 1] below refers
		// to this streak's previous obstacle.
		if (obstacles.Count > 0)
		{
			position = obstacles[obstacles.Count - 1].transform.position;
			position += new Vector3(0, 0, (float) (properties.TimeBetweenStreaks / 1000) * LevelManager.Instance.Speed);
			position += new Vector3(0, 0, LevelManager.Instance.Speed * stimDelay);
			ClearObstacles(1);
		}
		// The direction mode's integer value picks the prefab, so prefabs must be ordered to match
		// it.
		GameObject prefab = prefabsStatic[(int)stageInfo.StimulusDirection.DirectionMode];
		for (int i = 0; i < amount; i++)
		{
			// Obstacle i is placed i trial delays ahead; for example, speed 10 and 2.5 s put the
			// second obstacle 25 units past the first.
			Vector3 newPos = new Vector3(0, 0, LevelManager.Instance.Speed * stimDelay * (i));
			GameObject obstacle = Instantiate(prefab, position + newPos, prefab.transform.rotation);
			obstacle.transform.SetParent(spawnPointStatic);
			GamifiedRunnerTask.GamifiedRunnerTaskResponseElements response = obstacle.GetComponent<GamifiedRunnerTask.GamifiedRunnerTaskResponseElements>();
			response.SetPlayer(player);
			response.SetReactionTime(ReactionTime);
			
			float timeOut = (float)stageInfo.TimeOutTime.GetTimeOutTime() / 1000;
			// The obstacle stops short only when time-outs are on and the time-out is longer than
			// the reaction time.
			bool stop = stageInfo.UseTimeOut && timeOut > ReactionTime;
			response.StopBeforeObstacle(stop, timeOut);
			if (i > 0)
			{
				response.SetElementInFront(obstacles[i - 1]);
			}
			// New obstacles get the callback most recently passed to AddListeners.
			response.AddListeners(testCallback);
			obstacles.Add(response);
			
		}
		// -1 makes Update restart tracking at index 0 on its next frame.
		frontElementInd = -1;
	}

	/// <summary>
	/// Stores the callback for later spawns and replaces the listener on every current obstacle.
	/// </summary>
	public static void AddListeners(System.Action<int> callback)
	{
		testCallback = callback;
		foreach (var v in obstacles)
		{
			v.RemoveListeners();
			v.AddListeners(callback);
		}
	}

	/// <summary>
	/// Feedback goes to the front obstacle; then tracking advances and the stimulus trigger is
	/// armed again. Past the end of the list it does nothing.
	/// </summary>
	public static void ShowFeedback(bool isCorrect)
	{
		if (frontElementInd >= obstacles.Count)
		{
			return;
		}
		obstacles[frontElementInd].SuccessFeedback(isCorrect);
		frontElementInd++;
		hasPlayed = false;
	}
	
	public static void Setup(IRunnerStageInfo stageInfo, RunnerGamifiedPropertyGroup properties)
	{
		ObstacleSpawner.stageInfo = stageInfo;
		ObstacleSpawner.properties = properties;
	}
	
	void Update()
	{
		if (obstacles == null || player == null)
		{
			return;
		}

		if (frontElementInd == -1)
		{
			frontElementInd = 0;
		}

		// hasPlayed limits the stimulus event to once per front obstacle until ShowFeedback or
		// ClearObstacles resets it.
		if (hasPlayed || obstacles.Count <= 0 || frontElementInd >= obstacles.Count)
		{
			return; // already played the sound.
		}

		float distanceToObstacle = Vector3.Distance(obstacles[frontElementInd].transform.position, player.transform.position);
		// Trigger distance is speed times the reaction time, plus speed times the audio duration
		// or speed times one second. For example, speed 10, 0.5 s and no audio give 15 units.
		float distanceToObstacleNecessary = obstacles[frontElementInd].GetReactionTime() * LevelManager.Instance.Speed;
		distanceToObstacleNecessary += GamifiedRunnerTask.RunnerGameManager.audioStimulus != null
											  ? GamifiedRunnerTask.RunnerGameManager.GetTotalDuration() * LevelManager.Instance.Speed
											  : LevelManager.Instance.Speed;
		if (distanceToObstacle < distanceToObstacleNecessary)
		{
			// play the sound 1 second before the trial ends. 
			hasPlayed = true;
			TaskEventManager.Instance.TriggerEvent(TaskEvent.PlayTrialStimulus);
		}
	}
	
	public static void SetupScene(RunnerGamifiedPropertyGroup properties, ListenRunner player)
	{
		ObstacleSpawner.player = player;
	}

	public static void SetPlayer(ListenRunner player)
	{
		ObstacleSpawner.player = player;
	}
	
	/// <summary>
	/// Destroys every tracked obstacle after delay seconds but empties the list at once.
	/// </summary>
	public static void ClearObstacles(float delay)
	{
		foreach (var obstacle in obstacles) 
		{
			Destroy(obstacle.gameObject, delay);
		}
		obstacles.Clear();
		hasPlayed = false;
	}

	private static int frontElementInd;
	private static Transform spawnPointStatic;
	private static System.Action<int> testCallback;
}
