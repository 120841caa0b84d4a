/*
 * Groups a foraging view's container with its stimulus and response elements, all assigned in the
 * inspector; Awake does nothing.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

using UnityEngine.EventSystems;

namespace ForagingTask
{
    public class ForagingTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Transform Container { get; private set; }
        [field: SerializeField] public ForagingTaskStimulusViewElements StimulusViewElements { get; private set; }
        [field: SerializeField] public ForagingTaskResponseViewElements ResponseViewElements { get; private set; }

        private void Awake()
        {
        }
    }
}
