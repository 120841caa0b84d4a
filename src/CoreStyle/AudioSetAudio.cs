/*
 * Loads an AudioClip from the audio provider by the stored selector string and assigns it as the
 * clip of this object's AudioSource.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreStyle {
    public class AudioSetAudio : StyledContainer {

        public string selector;
        
        public override string GetComponentType() {
            return "AudioSetAudio";
        }

        public void ApplyContent(CoreAudioProvider audioProvider) {
            Debug.Log(selector);
            gameObject.GetComponent<AudioSource>().clip = audioProvider.GetResource(selector) as AudioClip;
        }

    }
}
