/*
 * Holds the Go/No-Go game's audio: music, collectible cues, the four trial-outcome clips and the
 * player's movement sounds. Each has a 0-to-1 volume that defaults to 1. The game manager plays
 * bgm at bgmVolume when the scene is set up and picks one outcome clip for each collectible
 * result. It also passes the asset to the player and the obstacle manager.
 */
using JetBrains.Annotations;
using UnityEngine;

namespace GoNoGoGamified
{
    /// <summary>
    /// Stores sound effects used in the GoNoGo game
    /// </summary>
    [CreateAssetMenu(fileName = "GoNoGoGameSounds", menuName = "Game Assets/GoNoGo/Game Sound Asset", order = 1)]
    public class GoNoGoGameSoundAsset : GamifiedTask.GameSoundAsset
    {
        /// <summary>
        /// The four outcome clips are chosen by correctness and by whether the item should have
        /// been collected. Volumes pair with clips by name, e.g. collectedCorrectly with
        /// collectCorrectlyVolume.
        /// </summary>
        [SerializeField] 
        public AudioClip bgm, collectibleAppear, collectibleDisappear, collectedCorrectly, collectedIncorrectly, ignoredCorrectly, ignoredIncorrectly;

        [Header("Player Sounds")]
        [SerializeField] public AudioClip crash, footstep, sidewaysHop, jump, landFromJump, slide;

        [SerializeField, Range(0.0f, 1.0f)]
        public float bgmVolume = 1;

        [SerializeField, Range(0.0f, 1.0f)]
        public float collectibleAppearVolume = 1;

        [SerializeField, Range(0.0f, 1.0f)]
        public float collectibleDisappearVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)]
        public float collectCorrectlyVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)]
        public float collectedIncorrectlyVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)]
        public float ignoredCorrectlyVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)]
        public float ignoredIncorrectlyVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)] 
        public float crashVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)] 
        public float footstepVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)] 
        public float sidewaysHopVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)] 
        public float jumpVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)] 
        public float landFromJumpVolume = 1;
        [SerializeField, Range(0.0f, 1.0f)] 
        public float slideVolume = 1;
    }
}
