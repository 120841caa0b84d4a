using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Hands the runner's buttons to every character of the level, and the arrow keys that the
	/// level's control scheme turns on.
	/// </summary>
	public class InputManager : MMSingleton<InputManager>
	{
		/// the up and down arrows move the characters
		public bool UpDownKeys;
		/// the left and right arrows move the characters
		public bool LeftRightKeys;

		protected virtual void Update()
		{
			if (UpDownKeys)
			{
				if (Input.GetKeyDown(KeyCode.UpArrow)) UpButtonDown();
				if (Input.GetKeyDown(KeyCode.DownArrow)) DownButtonDown();
			}
			if (LeftRightKeys)
			{
				if (Input.GetKeyDown(KeyCode.LeftArrow)) LeftButtonDown();
				if (Input.GetKeyDown(KeyCode.RightArrow)) RightButtonDown();
			}
		}

		public virtual void MainActionButtonDown()
		{
			foreach (var character in LevelManager.Instance.CurrentPlayableCharacters.ToArray())
				character.MainActionStart();
		}

		public virtual void LeftButtonDown()
		{
			foreach (var character in LevelManager.Instance.CurrentPlayableCharacters.ToArray())
				character.LeftStart();
		}

		public virtual void RightButtonDown()
		{
			foreach (var character in LevelManager.Instance.CurrentPlayableCharacters.ToArray())
				character.RightStart();
		}

		public virtual void UpButtonDown()
		{
			foreach (var character in LevelManager.Instance.CurrentPlayableCharacters.ToArray())
				character.UpStart();
		}

		public virtual void DownButtonDown()
		{
			foreach (var character in LevelManager.Instance.CurrentPlayableCharacters.ToArray())
				character.DownStart();
		}
	}
}
