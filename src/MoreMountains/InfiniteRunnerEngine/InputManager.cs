using MoreMountains.Tools;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// Hands the runner's buttons to every character of the level.
	/// </summary>
	public class InputManager : MMSingleton<InputManager>
	{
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
