/*
 * Logs every received message and, when the message is exactly "play", starts the AudioSource on
 * the same GameObject; any other message is only logged.
 */
using System;
using CoreStyle;
using UnityEngine;
using UnityEngine.UI;

namespace CoreTutorial
{
    public class DelayAudio : StyledMessageReceiver
    {
        public override string GetComponentType()
        {
            return "DelayAudio";
        }
        
        public override void ReceiveMessage(Transform sender, string message, string messageParams = null)
        {
            Debug.Log(String.Format("{0} - ReceiveMessage: {1} from {2} with params {3}\n", name, message, sender, messageParams));

            if ("play" == message)
            {
                PlayAudio();
            }
        }


        private void PlayAudio()
        {
            Debug.Log("Play audio");

            // Looks up the AudioSource on each play rather than caching it.
            AudioSource audioSource = GetComponent<AudioSource>();
            audioSource.Play();

        }
    }
}
