using UnityEngine;
using DG.Tweening;  // DOTween library for animation

namespace CoreTutorial
{
    /// <summary>
    /// Pulses a pointer when told "tap". The scale-down runs from 0.6 s to 0.85 s and the scale-up
    /// from 0.9 s to 1.15 s, so the two tweens never overlap. It always returns to a scale of 1,
    /// not to the earlier scale.
    /// </summary>
    public class TapPointerAnimator : StyledMessageReceiver  // Inherits from StyledMessageReceiver
    {
        // Override the ReceiveMessage method from StyledMessageReceiver
        public override void ReceiveMessage(Transform sender, string message, string messageParams = null)
        {
            // Log the received message, sender, and any parameters
            Debug.Log($"{name} - ReceiveMessage: {message} from {sender} with params {messageParams}\n");
            
            // Check if the received message is "tap"
            if ("tap" == message)
            {
                // The match is exact and case-sensitive; any other message is only logged.
                PlayTap();  // Call the PlayTap method if the tap message is received
            }
        }

        // Method to perform a tap animation (scale effect)
        private void PlayTap()
        {
            // Log the tap action to the console
            Debug.Log("Play tap");
            
            // Get the RectTransform component attached to the object (used for UI elements)
            RectTransform mRect = GetComponent<RectTransform>();
            
            // Define the starting scale (90% of the original size)
            Vector3 mSmallScale = new Vector3(0.9f, 0.9f, 0.9f);
            
            // Define the final scale (100% of the original size)
            Vector3 mBaseScale = new Vector3(1f, 1f, 1f);

            // Use DOTween to scale the object down to the smaller scale (90%) over 0.25 seconds, with a delay of 0.6 seconds
            mRect.DOScale(mSmallScale, 0.25f).SetDelay(0.6f);

            // Use DOTween to scale the object back to its original size (100%) over 0.25 seconds, with a delay of 0.9 seconds
            mRect.DOScale(mBaseScale, 0.25f).SetDelay(0.9f);
        }
    }
}
