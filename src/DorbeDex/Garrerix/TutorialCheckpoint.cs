/*
 * The first time an object named "Player" enters this trigger, the player's checkpoint moves here;
 * every later entry by that object invokes actionsOnReset instead.
 */
using UnityEngine;
using UnityEngine.Events;

namespace DorbeDex.Garrerix {
    public class TutorialCheckpoint : MonoBehaviour {
        bool hasBeenReached = false;
        public UnityEvent actionsOnReset;

        const string PLAYER_NAME_KEY = "Player";

        void OnTriggerEnter2D(Collider2D other) {
            if(other.name.Equals(PLAYER_NAME_KEY)) {
                Player player = Player.instance;
                if(!hasBeenReached) {
                    player.SetCheckpoint(transform.position, true);
                    hasBeenReached = true;
                } else {
                    actionsOnReset.Invoke();
                }
            }
        }
    }
}
