using UnityEngine;
using UnityEngine.SceneManagement;
using MoreMountains.Tools;
using TMPro;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// This class can be used to have buttons to access specific scenes or to perform general low level game operations
	/// like resuming, restarting the level, replaying the game over level, leaving to the menu, accessing individual levels
	/// etc
	/// </summary>
	public class LevelSelector : MonoBehaviour
	{
		/// the destination scene name
		[SerializeField]
		string sceneToLoad;
        
		/// <summary>
		/// Unity's Awake callback, does nothing here
		/// </summary>
		private void Awake()
		{

		}
                
		/// <summary>
		/// Loads the scene declared in the inspector depending on your LevelManager
		/// </summary>
		public virtual void GoToLevel()
		{
			// The scene name set in the inspector is passed to the LevelManager, which handles the
			// load, rather than loaded here directly.
			MMSingleton<LevelManager>.Instance.GotoLevel(sceneToLoad);
		}

		/// <summary>
		/// Used to restart the scene - useful for the GameOver scene
		/// </summary>
		public virtual void RestartLevel()
		{
			// Reloads the active scene by its own name, so the same button works in any level it
			// is placed in.
			MMSingleton<LevelManager>.Instance.GotoLevel(SceneManager.GetActiveScene().name);  
		}           

		/// <summary>
		/// Unpauses the game, unfreezing it
		/// </summary>
		public virtual void Resume()
		{
			// Restores the speed and status that were saved when the game was paused.
			MMSingleton<GameManager>.Instance.UnPause();
		}
        
		/// <summary>
		/// resets the score for the current project
		/// </summary>
		public virtual void ResetScore()
		{
			SingleHighScoreManager.ResetHighScore();
		}       
	}
}
