/*
 * Pushes a fixed level number, section count and progress amount into the static ProgressIndicator
 * the first time an object named "Player" enters this 2D trigger or UpdateProgress is called; any
 * later call changes nothing.
 */
using UnityEngine;
using DorbeDex.Garrerix.UI;

namespace DorbeDex.Garrerix
{
    public class AdjustProgressTrigger : MonoBehaviour
    {
        [SerializeField] protected int level = 1;
        [SerializeField] protected int sections = 3;
        [SerializeField] protected float progress;
        protected bool hasBeenReached = false;

        public void UpdateProgress()
        {
            if(!hasBeenReached) {
                hasBeenReached = true;
                ProgressIndicator.SetLevelValue(level);
                ProgressIndicator.numSections = sections;
                ProgressIndicator.progressAmount = progress;
            }
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if(other.name == "Player") {
                UpdateProgress();
            }
        }
    }
}
