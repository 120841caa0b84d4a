using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// This class is in charge of displaying the splash screen to the user, waiting for a delay 
	/// before leaving to the next level.
	/// </summary>
	public class SplashScreen : MonoBehaviour 
	{
		/// the scene to load on splash screen end
		[FormerlySerializedAs("FirstLevel")]
		[SerializeField]
        private string firstLevel;
        
		/// the delay to wait before stating to load the next level
		[FormerlySerializedAs("AutoSkipDelay")]
		[SerializeField]
		private float autoSkipDelay = 2f;
        
		/// the delay to wait before loading the next level
		private float _delayAfterClick = 1f;

		/// <summary>
		/// Fades in and, if an auto skip delay is set, starts loading the first level
		/// </summary>
		protected virtual void Start()
		{
			MMSingleton<GUIManager>.Instance.FaderOn (false,1f);

			// Only a delay above one second starts the automatic load, and that delay then
			// replaces the default wait.
			if (autoSkipDelay > 1f)
			{
				_delayAfterClick = autoSkipDelay;
				StartCoroutine(LoadFirstLevel());
			}
		}
        
		/// <summary>
		/// Waits for a delay and triggers a level transition
		/// </summary>
		/// <returns>The first level.</returns>
		protected virtual IEnumerator LoadFirstLevel()
		{
			yield return new WaitForSeconds(_delayAfterClick);
			// The fade out starts first, and the one second wait below gives it time to finish
			// before the scene changes.
			MMSingleton<GUIManager>.Instance.FaderOn(true,1f);
			yield return new WaitForSeconds(1f);
			SceneManager.LoadScene (firstLevel);           
		}
	}
}
