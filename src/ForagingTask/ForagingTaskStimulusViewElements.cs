/*
 * Scene references for the stimulus view: container, audio player and parameter panel.
 */
using RALNOFEN.Audio;
using RALNOFEN.Extensions;
using TaskPattern;
using UnityEngine;
using AssessmentInfo = Stimuli.AssessmentInfo;

namespace ForagingTask
{
    public class ForagingTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Transform Container { get; private set; }
        [field: SerializeField] public RALNOFENClipPlayer AudioStimPlayer { get; private set; }
        [field: SerializeField] public ParameterPanelViewElements ParameterPanelViewElements { get; private set; }

        /// <summary>
        /// The panel starts hidden. ShowParameterPanel turns it on only when the testing features
        /// ask for displayed parameters.
        /// </summary>
        private void Awake()
        {
            ParameterPanelViewElements.gameObject.SetActive(false);
        }
    }
}
