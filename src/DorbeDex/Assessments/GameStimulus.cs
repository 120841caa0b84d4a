/*
 * Presents a stimulus taken from a prefab: the sprite and material come from its SpriteRenderer
 * and the reveal sound from its NBackGem, and then the sound plays. When merged into an
 * AudioVisualStimulus it supplies only the sprite and the sound, so the target's color is left as
 * it was. Each method looks the components up on the prefab at call time, so the prefab must carry
 * both.
 */
using System;
using UnityEngine;
using DorbeDex.Garrerix.NBack;

namespace DorbeDex.Assessments {
    [Serializable]
    public class GameStimulus : Stimulus {
        [SerializeField] private GameObject _nbackObjectPrefab;

        public GameObject nbackObjectPrefab {
            get => _nbackObjectPrefab;
        }

        /// <summary>
        /// The enum value is always 0; the prefab itself comes only from serialized data.
        /// </summary>
        public GameStimulus() : base(0) {
        }

        public override void PresentWith(IStimulusPresenter stimulusDisplay) {
            // Set the Sprite's values to the stimulus.
            stimulusDisplay.sprite = _nbackObjectPrefab.GetComponent<SpriteRenderer>().sprite;
            stimulusDisplay.material = _nbackObjectPrefab.GetComponent<SpriteRenderer>().material;
            stimulusDisplay.audioSource.clip = _nbackObjectPrefab.GetComponent<NBackGem>().revealSound;
            stimulusDisplay.audioSource.Play();
        }

        public override void CombineWithAudioVisualStim(AudioVisualStimulus avStim) {
            // Combine the stimulus sprite with the game sprite.
            avStim.IntegrateSprite(_nbackObjectPrefab.GetComponent<SpriteRenderer>().sprite);
            avStim.IntegrateAudio(_nbackObjectPrefab.GetComponent<NBackGem>().revealSound);
        }

        public override Sprite GetSprite() {
            return _nbackObjectPrefab.GetComponent<SpriteRenderer>().sprite;
        }
    }
}
