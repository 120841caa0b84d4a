/*
 * Copies its serialized game mode and tutorial flag into GameModeManager's static state on Awake,
 * and clears the tutorial flag again on destroy.
 */
using UnityEngine;
namespace DorbeDex.Garrerix.Scene {
    public class SetGameMode : MonoBehaviour {
        [SerializeField] private GameMode gameMode;
        [SerializeField] private DifficultyClass gameDifficulty;
        [SerializeField] private bool isTutorial;

        void Awake() {
            GameModeManager.GameMode = gameMode;
            GameModeManager.isTutorial = isTutorial;
        }

        void OnDestroy() {
            // Resets only the tutorial flag; GameMode keeps its last value.
            GameModeManager.isTutorial = false;
        }

        public bool IsTutorial() {
            return isTutorial;
        }

        public GameMode GetGameMode(){
            return gameMode;
        }
    }
}
