/*
 * Unity component that groups the direction task's container, stimulus view elements and response
 * view elements for wiring in the editor.
 */
using UnityEngine;

namespace DirectionTask
{
    public class DirectionTaskViewElements : MonoBehaviour, TaskPattern.ITaskViewElements
    {
        /// <summary>
        /// The field target serializes each backing field, so the inspector can set them while code
        /// only reads them.
        /// </summary>
        [field: SerializeField]
        public Transform Container { get; private set; }
        [field: SerializeField]
        public DirectionTaskStimulusViewElements StimulusViewElements { get; private set; }
        [field: SerializeField]
        public DirectionTaskResponseViewElements ResponseViewElements { get; private set; }
        void Awake()
        {
        }
    }
}
