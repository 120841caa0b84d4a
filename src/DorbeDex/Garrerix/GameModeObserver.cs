/*
 * Tracks play time per game mode against per-mode time limits, using unscaled time. NotifyEvent
 * records a timestamp on Start and adds the elapsed span to the current mode's accumulated timer
 * on End; Quit drops the running span and tells the current game manager to quit. Limits come from
 * SetTimeLimit or PrepareRecollect, and the remaining-time, percentage and has-time-left queries
 * compare accumulated time with them. The timer dictionary is created lazily on first access.
 */
using System.Collections.Generic;
using UnityEngine;

namespace DorbeDex.Garrerix
{
public class GameModeObserver : Singleton<GameModeObserver>
{
	public static bool StudyMode => false;
	private static Dictionary<GameMode, float> _gameTimers;
	/// <summary>
	/// First access builds the dictionary with zeroed Span and NBack entries;
	/// InitializeTimerDictionary reads this getter again, which works because _gameTimers is
	/// assigned before it runs.
	/// </summary>
	private static Dictionary<GameMode, float> gameTimers
	{
		get
		{
			if (_gameTimers is null)
			{
				_gameTimers = new Dictionary<GameMode, float>();

				InitializeTimerDictionary();
				OnPlayerLoad();
			}

			return _gameTimers;
		}
		set => _gameTimers = value;
	}

	private static Dictionary<GameMode, float>? _allRemainingTimes;
	/// <summary>
	/// Recomputes a cached dictionary on every read, so callers always get the same instance with
	/// fresh values for each timed mode.
	/// </summary>
	public static Dictionary<GameMode, float> allRemainingTimes
	{
		get
		{
			if (_allRemainingTimes == null)
			{
				_allRemainingTimes = new Dictionary<GameMode, float>();
			}

			foreach (KeyValuePair<GameMode, float> pair in gameTimers)
			{
				GameMode gameMode = pair.Key;
				float timeLeft = GetRemainingTime(gameMode);
				if (_allRemainingTimes.ContainsKey(gameMode))
				{
					_allRemainingTimes[gameMode] = timeLeft;
				}
				else
				{
					_allRemainingTimes.Add(gameMode, timeLeft);
				}
			}

			return _allRemainingTimes;
		}
	}

	private static float startTime = -1f;
	private const float GAME_NOT_IN_PLAY = -1.0f;
	private static Dictionary<GameMode, float> timeLimits = new Dictionary<GameMode, float>();

	/// <summary>
	/// Returns 0 when either the timer or the limit is missing; otherwise the result goes negative
	/// once play time passes the limit, e.g. a limit of 300 and a timer of 320 give -20.
	/// </summary>
	public static float GetRemainingTime(GameMode gameMode)
	{
		if (gameTimers.ContainsKey(gameMode) && timeLimits.ContainsKey(gameMode))
		{
			float timeLimit = timeLimits[gameMode];
			float gameTimer = gameTimers[gameMode];
			return timeLimit - gameTimer;
		}
		else
		{
			return 0f;
		}
	}

	/// <summary>
	/// Only the timer key is checked, so a limit must already be set for the mode. The result is
	/// clamped to 1, e.g. 150 of 300 seconds gives 0.5 and 450 gives 1.
	/// </summary>
	public static float GetPercentComplete(GameMode gameMode)
	{
		if (gameTimers.ContainsKey(gameMode))
		{
			float timeLimit = timeLimits[gameMode];
			float percent = gameTimers[gameMode] / timeLimit;
			return percent > 1f ? 1 : percent;
		}
		else
		{
			return 0f;
		}
	}

	public static void NotifyEvent(GameModeEvent gameModeEvent)
	{
		GameMode gameMode = GameModeManager.GameMode;

		switch (gameModeEvent)
		{
			case GameModeEvent.Start:				
				// Initialize the startTime variable and record the timestamp.
				startTime = Time.unscaledTime;
				break;
			case GameModeEvent.Quit:
				// Initialize the startTime variable so that we don't record time once the game has been quit.
				startTime = GAME_NOT_IN_PLAY;

				// Call game manager quit so that data is correctly recorded.
				GameModeManager.CurrentGameManager.QuitGame();
				break;
			case GameModeEvent.End:
				if (gameTimers.ContainsKey(gameMode))
				{
					// Elapsed unscaled seconds since Start are added, so several Start and End
					// pairs in one mode accumulate.
					gameTimers[gameMode] += Time.unscaledTime - startTime;
					SaveTimers();
				}
				else
				{
					Debug.LogWarning($"GameMode not recognized for timer: {gameMode}");
				}
				startTime = GAME_NOT_IN_PLAY;
				break;
			// A new session zeroes every mode's accumulated time before saving.
			case GameModeEvent.SessionIncremented:
				ClearPlayerTimers();
				SaveTimers();
				break;
			default:
				Debug.LogError($"Error: unrecognized GameModeEvent: {gameModeEvent}");
				break;
		}
	}

	public static bool GameModeHasTimeLeft(GameMode gameMode)
	{
		// Only the timer key is checked here too, so the mode needs a limit set.
		return gameTimers.ContainsKey(gameMode) && gameTimers[gameMode] < timeLimits[gameMode];
	}

	public static bool GameModePlayed(GameMode gameMode)
	{
		return gameTimers[gameMode] > 0;
	}

	public static void OnPlayerUnload()
	{
		ClearPlayerTimers();
		
		// A start timestamp still set means a game was running when the player changed; it is
		// dropped so that span is never counted.
		if(startTime != -1f)
		{
			Debug.LogWarning("Warning: Player was changed during a game, or the previous game did not end properly.");
			startTime = -1f;
		}
	}

	public static void SaveTimers()
	{
	}

	public static void OnPlayerLoad()
	{
	}

	public static void ClearPlayerTimers()
	{
		gameTimers[GameMode.Span] = 0;
		gameTimers[GameMode.Span] = 0;
		gameTimers[GameMode.NBack] = 0;
	}

	private static void InitializeTimerDictionary()
	{
		gameTimers.Add(GameMode.Span, 0f);
		gameTimers.Add(GameMode.NBack, 0f);
	}

	public static void PrepareRecollect(float timerNBack, float timerSpan)
	{
		timeLimits[GameMode.NBack] = timerNBack;
		timeLimits[GameMode.Span] = timerSpan;
	}

	public static void SetTimeLimit(GameMode gameMode, float time)
	{
		timeLimits[gameMode] = time;
	}
}
}
