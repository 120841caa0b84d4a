using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// The base of the runner's characters. The InputManager hands the buttons to the level's
	/// characters through the Start methods; a character moves in its override.
	/// </summary>
	public partial class PlayableCharacter : MonoBehaviour
	{
		/// while true, obstacles don't kill the character
		public bool Invincible = false;

		protected virtual void Awake()
		{
			Initialize();
		}

		protected virtual void Initialize()
		{
		}

		public virtual void MainActionStart() { }
		public virtual void LeftStart(bool forceMovement = false) { }
		public virtual void RightStart(bool forceMovement = false) { }
		public virtual void UpStart(bool forceMovement = false) { }
		public virtual void DownStart(bool forceMovement = false) { }
	}
}
