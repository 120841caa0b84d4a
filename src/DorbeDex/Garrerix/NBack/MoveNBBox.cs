/*
 * Drives a box's Animator with two triggers, one that plays it forward and one that plays it back
 * to its default state.
 */
using UnityEngine;

namespace DorbeDex.Garrerix.NBack {
    public class MoveNBBox : MonoBehaviour {

        public const string ACTIVATE_ANIM_KEY = "Forward"; //animation key for animator trigger
        public const string RESET_ANIM_KEY = "Backward"; //animation key for animator trigger
        private Animator boxAnimation;

        void Awake() {
            // Looked up once here, so an Animator must be on the same GameObject before Awake.
            boxAnimation = GetComponent<Animator>();
        }

        public void MoveBoxForward() {
            boxAnimation.SetTrigger(ACTIVATE_ANIM_KEY);
        }

        public void ReturnToDefault() {
            boxAnimation.SetTrigger(RESET_ANIM_KEY);
        }
    }
}
