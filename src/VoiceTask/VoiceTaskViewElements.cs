/*
 * Groups the scene references for one voice-task screen: its container plus the stimulus and
 * response element components, assigned through the serialized fields.
 */
using UnityEngine;
using TaskPattern;

namespace VoiceTask
{
    public class VoiceTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Transform Container { get; private set; }
        [field: SerializeField] public VoiceTaskStimulusViewElements StimulusViewElements { get; private set; }
        [field: SerializeField] public VoiceTaskResponseViewElements ResponseViewElements { get; private set; }

        void Awake()
        {
        }
    }
}
