using UnityEngine;

namespace MoreMountains.InfiniteRunnerEngine
{
	/// <summary>
	/// A simple persistence manager to allow sharing of data between levels
	/// </summary>
	public class CharacterSelectorManager : MoreMountains.Tools.MMPersistentSingleton<CharacterSelectorManager>
	{
		/// <summary>
		/// The stored character prefab
		/// </summary>
		[field: SerializeField]
		public PlayableCharacter StoredCharacter { get; set; }

		/// <summary>
		/// Store the prefab passed as a parameter as a PlayableCharacter scriptable object
		/// </summary>
		/// <param name="selectedCharacter"></param>
		public virtual void StoreSelectedCharacter(PlayableCharacter selectedCharacter)
		{
			// Overwrites any earlier selection. A null argument is stored as given.
			StoredCharacter = selectedCharacter;
		}

		/// <summary>
		/// Clears the stored character
		/// </summary>
		public virtual void ClearSelectedCharacter()
		{
			// After this, StoredCharacter is null until a new selection is stored.
			StoredCharacter = null;
		}
	}
}
