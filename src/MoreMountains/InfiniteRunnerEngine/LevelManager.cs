using System.Collections;
using System.Collections.Generic;
using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Runs the level: its speed, its characters, and the bounds past which objects are recycled.
	/// </summary>
	public partial class LevelManager : MMSingleton<LevelManager>
	{
		/// the speed the level starts at
		[SerializeField] private float initialSpeed = 10f;
		/// objects entirely outside these bounds (plus their own distance) get recycled
		[SerializeField] private Bounds recycleBounds = new Bounds(Vector3.zero, new Vector3(40f, 30f, 40f));

		public float Speed { get; protected set; }
		public List<PlayableCharacter> CurrentPlayableCharacters { get; protected set; } = new List<PlayableCharacter>();

		protected override void Awake()
		{
			base.Awake();
			Speed = initialSpeed;
		}

		/// <summary>
		/// True when the object's bounds lie wholly outside the recycle bounds grown by the given
		/// distance on every side.
		/// </summary>
		public virtual bool CheckRecycleCondition(Bounds objectBounds, float destroyDistanceBehindBounds)
		{
			Bounds limit = new Bounds(recycleBounds.center, recycleBounds.size + 2f * destroyDistanceBehindBounds * Vector3.one);
			return !limit.Intersects(objectBounds);
		}

		public virtual void GotoLevel(string levelName)
		{
			MMSceneLoadingManager.LoadScene(levelName);
		}

		/// <summary>Multiplies the speed for the given seconds, then divides it back.</summary>
		public virtual void TemporarilyMultiplySpeed(float factor, float duration)
		{
			StartCoroutine(MultiplySpeedFor(factor, duration));
		}

		protected virtual IEnumerator MultiplySpeedFor(float factor, float duration)
		{
			Speed *= factor;
			yield return new WaitForSeconds(duration);
			Speed /= factor;
		}

		/// <summary>The character leaves the level and a life is lost; with none left the game is over.</summary>
		public virtual void KillCharacter(PlayableCharacter player)
		{
			CurrentPlayableCharacters.Remove(player);
			player.gameObject.SetActive(false);

			GameManager.Instance.LoseLives(1);
			GameManager.Instance.SetStatus(GameManager.Instance.CurrentLives <= 0
				? GameManager.GameStatus.GameOver
				: GameManager.GameStatus.LifeLost);
		}
	}
}
