/*
 * Holds a serialized tutorial stage and checks 2D trigger entries for a collider named "Player".
 */
using UnityEngine;

namespace DorbeDex.Garrerix
{
    public class MarkTutorialComplete : MonoBehaviour
    {
        [SerializeField]
        private TutorialStage tutorial;

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (other.name.Equals("Player"))
            {
            }
        }
    }
}
