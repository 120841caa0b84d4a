using MoreMountains.Tools;
using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// A singleton, so one instance is expected per scene.
	/// </summary>
	public class StartScreen : MMSingleton<StartScreen>
	{
		[SerializeField] 
		private string nextLevelName;
        
		/// <summary>
		/// Detects a main action press for transitioning to the next level
		/// </summary>
		protected virtual void Update()
		{
			// if the main action button is pressed, we go to our first level
			if (Input.GetButtonDown("RunnerMainAction"))
			{
				// "RunnerMainAction" must be defined as an input button.
				GoToLevel();
			}
		}
        
		/// <summary>
		/// Triggers the first level
		/// </summary>
		public virtual void GoToLevel()
		{
			MMSceneLoadingManager.LoadScene(nextLevelName);
		}
	}
}
