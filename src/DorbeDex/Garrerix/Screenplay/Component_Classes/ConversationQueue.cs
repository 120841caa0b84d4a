/*
 * A trigger that plays conversations through the shared DialogBox, either when an object named
 * "Player" enters its 2D collider or when called directly or after a delay. Each run invokes the
 * begin actions and then shows the next name from dialogueScriptNames. It then hands actionsOnEnd
 * to DialogBox, which invokes them when the box is released. With disablePermanentlyAfterPlaying
 * set and an empty name list, the object is deactivated instead of playing anything.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace DorbeDex.Garrerix.Screenplay.Component_Classes {
    public class ConversationQueue : MonoBehaviour {
        public string screenplayFileName;

        [Tooltip("All of the possible dialogue messages that can be played when this box is hit.")]
        public string[] dialogueScriptNames;
        /// <summary>
        /// Index of the next name to play; it only moves forward and wraps, so it stays within the
        /// list.
        /// </summary>
        private int currentDialogueIndex = 0;

        public bool disableThisOnTouch = false;
        public bool disablePermanentlyAfterPlaying;

        public UnityEvent actionsOnBegin;
        [Header("Only called if Dialogue Script Names is not empty!")]
        public UnityEvent actionsOnEnd;

        [TextArea(3, 10)] public string comments;

        private void OnTriggerEnter2D(Collider2D other) {
            if (other.name == "Player") {
                TriggerConversation();
            }
        }

        public void TriggerConversation() {
            if (disablePermanentlyAfterPlaying && PreparePermanentDisable()) {
                gameObject.SetActive(false);
            } else {
                actionsOnBegin.Invoke();
                if (dialogueScriptNames.Length != 0) {
                    DialogBox.instance.DisplayConversation(screenplayFileName, dialogueScriptNames[currentDialogueIndex]);
                    // With three names, index 2 becomes (2 + 1) % 3 = 0, so the names repeat in
                    // order: 0, 1, 2, 0.
                    currentDialogueIndex = (currentDialogueIndex + 1) % dialogueScriptNames.Length;
                    DialogBox.instance.ActionsOnEnd(actionsOnEnd);
                }

                // Runs after the conversation has been handed to DialogBox, so deactivating this
                // object does not stop the dialogue already showing.
                if (disableThisOnTouch) {
                    gameObject.SetActive(false);
                }
            }
        }

        public void TriggerConversationAfterSeconds(float seconds) {
            StartCoroutine(TriggerConversation(seconds));
        }

        IEnumerator TriggerConversation(float time) {
            yield return new WaitForSeconds(time);
            TriggerConversation();
        }

        string GetConvDisableKey(string dialogueName) {
            return $"ConvDisabled.{dialogueName.Replace(" ", "_")}";
        }

        /// <summary>
        /// One index is added per name, so this returns true only when dialogueScriptNames is
        /// empty.
        /// </summary>
        bool PreparePermanentDisable() {
            var validIndices = new System.Collections.Generic.List<int>();
            for (int i = 0; i < dialogueScriptNames.Length; i++) {
                validIndices.Add(i);
            }
            return validIndices.Count == 0;
        }
    }
}
