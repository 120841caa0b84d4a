/*
 * Inspector references for the stimulus view: a container, an image slot, an audio player and a
 * parameter panel.
 */
using System;
using _Tasks._EFMat.Remote._Pathfinder._PathfinderTask.TaskRunner.View;
using RALNOFEN.Audio;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using Random = UnityEngine.Random;

namespace DirectionTask
{
    public class DirectionTaskStimulusViewElements : MonoBehaviour, ITaskViewElements
    {
        [field:SerializeField] public Transform Container { get; private set; }
        [field:SerializeField] public RawImage ImageStim { get; private set; }
        [field:SerializeField] public BGCClipPlayer AudioStimPlayer { get; private set; }

        [field: SerializeField] public ParameterPanelViewElements ParameterPanelViewElements { get; private set; }

        /// <summary>
        /// The panel starts hidden, and DirectionTaskStimulusView.ShowParameterPanel decides on
        /// each trial whether to show it.
        /// </summary>
        void Awake() => ParameterPanelViewElements.gameObject.SetActive(false);

    }
}
