/*
 * Raises EndReached the first time a Player-tagged collider enters this trigger, and outside
 * tutorials also tells the current game manager.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.Scene {
    public class EndLevel : MonoBehaviour {
        public event System.Action EndReached;
        private bool eventFired = false;
        
        
        
        void OnTriggerEnter2D(Collider2D col) {
            if(!eventFired && col.CompareTag("Player")) {
                // Set first so any later entry is ignored.
                eventFired = true;
                if(!GameModeManager.isTutorial) {
                    GameModeManager.CurrentGameManager.NotifyPlayerEnteredEndLevel();
                }
                EndReached?.Invoke();
            }
        }
    }
}
