/*
 * Starts a tutorial step when the object named Player enters this trigger: it shows the challenge
 * message, fires onTutorialStart and begins polling the evaluator each frame. When the evaluator
 * reports success, it fires onTutorialEnd, swaps the challenge message for the victory one and
 * stops polling.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace DorbeDex.Garrerix.Tutorials
{
    public class TutorialPrompt : MonoBehaviour
    {
        [SerializeField] private GameObject challengeMessage;
        [SerializeField] private GameObject victoryMessage;
        [SerializeField] private ConditionEvaluator ConditionEvaluator;
        [SerializeField] public UnityEvent onTutorialStart;
        [SerializeField] public UnityEvent onTutorialEnd;

        public string TutorialType = "";
        bool waitingForTutComplete = false;
        private Text guiTutorialText;

        private void OnTriggerEnter2D(Collider2D other)
        {
            // Matches on the exact GameObject name, so a renamed player object would not start the
            // step.
            if (other.name.Equals("Player"))
            { //We entered the trigger space of the current tutorial
                challengeMessage.SetActive(true);
                if (onTutorialStart != null) { onTutorialStart.Invoke(); }
                waitingForTutComplete = true;
            }
        }

        private void Update()
        {
            // The flag comes first, so the evaluator is only queried after the player has entered
            // the trigger.
            if (waitingForTutComplete && ConditionEvaluator.GetConditionSatisfied())
            {
                CompleteTutorial();
            }
        }

        private void CompleteTutorial()
        {
            if (onTutorialEnd != null) { onTutorialEnd.Invoke(); }
            challengeMessage.SetActive(false);
            victoryMessage.SetActive(true);
            // Entering the trigger again sets the flag once more and restarts the challenge.
            waitingForTutComplete = false;
        }
    }
}
