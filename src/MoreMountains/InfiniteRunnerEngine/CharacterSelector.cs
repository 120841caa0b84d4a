using UnityEngine;
using MoreMountains.Tools;
using UnityEngine.Serialization;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// A class to check for player input to store a character selection and redirect to the game scene
	/// </summary>
	public class CharacterSelector : MonoBehaviour
	{
		/// The name of the scene to load after the player character has been selected
		[FormerlySerializedAs("DestinationSceneName")]
		[SerializeField] 
		private string destinationSceneName;

		/// The prefab to select
		[FormerlySerializedAs("CharacterPrefab")]
		[SerializeField] 
		private PlayableCharacter characterPrefab;    

		/// <summary>
		/// Stores the selected character in a persistence manager
		/// </summary>
		protected virtual void StoreCharacterSelection()
		{
			MMPersistentSingleton<CharacterSelectorManager>.Instance.StoreSelectedCharacter(characterPrefab);
		}

		/// <summary>
		/// Triggers a level switch to the game scene
		/// </summary>
		public virtual void LoadNextScene()
		{
			// The selection is stored before the load starts, so it is already set when the
			// destination scene reads it.
			StoreCharacterSelection();
			MMSceneLoadingManager.LoadScene(destinationSceneName);
		}
	}
}
