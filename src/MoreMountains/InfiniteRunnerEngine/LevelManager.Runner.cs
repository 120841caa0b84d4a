using System.Linq;
using GamifiedRunnerTask;
using GamifiedRunnerTask.Events;
using UnityEngine;
using UnityEngine.Events;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// The runner game's half of the level: it spawns the runner, sets the speed, the timer and the
	/// streaks from the stage's game options, picks the input of the stage and scores obstacles.
	/// </summary>
	public partial class LevelManager
	{
		/// <summary>How the runner is steered: the up and down arrows, the left and right arrows, or swipes.</summary>
		public enum Controls
		{
			UpDown,
			LeftRight,
			Swipe
		}

		/// the character spawned at the starting position
		[SerializeField] private ListenRunner playerPrefab;
		[SerializeField] private StartingPosition startingPosition;
		/// scores the obstacles and shows a medal per streak
		[SerializeField] private ScoreCalculator scoreCalculator;
		[SerializeField] private RunnerTimer runnerTimer;
		/// takes swipes when the stage is not played with the arrow keys
		[SerializeField] private SwipeZone swipeZone;

		/// raised when the last streak is over
		public UnityEvent OnEnd = new UnityEvent();
		/// raised when the timer runs out
		public UnityEvent OnGameOver = new UnityEvent();

		public virtual void SetSpeed(float speed)
		{
			Speed = speed;
		}

		/// <summary>
		/// Spawns the runner at the starting position as the level's one character and tells the
		/// listeners of RALNOFENPlayerSpawnEvent.
		/// </summary>
		public virtual void SetupScene(IRunnerStageInfo stageInfo, RunnerGamifiedPropertyGroup properties)
		{
			foreach (var character in CurrentPlayableCharacters.Where(x => x != null))
				Destroy(character.gameObject);
			CurrentPlayableCharacters.Clear();

			Transform start = startingPosition.transform;
			ListenRunner player = Instantiate(playerPrefab, start.position, start.rotation);
			player.name = playerPrefab.name;
			CurrentPlayableCharacters.Add(player);
			RALNOFENPlayerSpawnEvent.Trigger(CurrentPlayableCharacters.ToList());
		}

		/// <summary>
		/// The setup option gives the speed, the timer (seconds) and the medal slots of all the
		/// stages; then this stage's streaks of obstacles begin.
		/// </summary>
		public virtual void ApplyConfiguration(RunnerGamifiedPropertyGroup properties)
		{
			var setup = properties.GameOptionCollection?.GetFirstOfType<GamifiedOptionStartRunner>();
			if (setup != null)
			{
				SetSpeed((float)setup.Speed);
				runnerTimer.Init(setup.Timer);
				scoreCalculator.Init(setup.Streaks);
			}
			scoreCalculator.setNumBerOfStreaks(properties.Streaks, properties.TrialsPerStreak);
		}

		/// <summary>The arrow keys of the scheme move the runner; other schemes take swipes.</summary>
		public virtual void ManageControlScheme(Controls controls)
		{
			InputManager.Instance.UpDownKeys = controls == Controls.UpDown;
			InputManager.Instance.LeftRightKeys = controls == Controls.LeftRight;
			swipeZone.gameObject.SetActive(controls == Controls.Swipe);
		}

		public virtual void ObstacleFeedback(bool success)
		{
			scoreCalculator.AddScore(success);
		}

		/// <summary>How far the scenery has turned from dead (0) to alive (1), as the score stands.</summary>
		public virtual float GetEnvironmentChangeParam() => scoreCalculator.GetEnvironmentChangeParam();
	}
}
