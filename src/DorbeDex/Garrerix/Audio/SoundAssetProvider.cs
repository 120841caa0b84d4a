using UnityEngine;

namespace DorbeDex.Garrerix.Audio
{
    /// <summary>Hands the scene's components the level's sound asset.</summary>
    public class SoundAssetProvider : MonoBehaviour
    {
        [SerializeField] private LevelSoundAsset soundAsset;

        public LevelSoundAsset GetSoundAsset() => soundAsset;
    }
}
