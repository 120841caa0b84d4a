/*
 * Holds the stimulus view's scene references and plays audio streams one after another. The
 * coroutine stops the player, then resets and plays each non-null stream, waiting frame by frame
 * until the player stops before starting the next. Awake hides the parameter panel until the view
 * decides whether to show it.
 */
using UnityEngine;
using RALNOFEN.Audio;
using System.Collections;
using TaskPattern;

namespace VoiceTask
{
    public class VoiceTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Transform Container { get; private set; }
        [field: SerializeField] public BGCClipPlayer AudioStimPlayer { get; private set; }
        
        [field: SerializeField] 
        public ParameterPanelViewElements ParameterPanelViewElements { get; private set; }
        
        public void PlayStreams(IBGCStream[] audioStimulus)
        {
            StartCoroutine(DoPlayStreams(audioStimulus));
        }
        void Awake()
        {
            ParameterPanelViewElements.gameObject.SetActive(false);
        }

        private IEnumerator DoPlayStreams(IBGCStream[] audioStimulus)
        {
            AudioStimPlayer.Stop();

            foreach (var stream in audioStimulus)
            {
                if (stream == null)
                {
                    continue;
                }

                stream.Reset();
                
                AudioStimPlayer.PlayStream(stream);

                // Yielding null checks once per frame, so the next stream starts on the first
                // frame after the previous one ends.
                while (AudioStimPlayer.IsPlaying == true)
                {
                    yield return null;
                }
            }
        }
    }
}
