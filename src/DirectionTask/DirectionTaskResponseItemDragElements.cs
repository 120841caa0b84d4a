/*
 * Inspector-bound parts of the swipe response: the draggable handle, its canvas and the two
 * acceptance settings that DirectionTaskResponseView reads.
 */
using _Tasks._EFMat.Remote._Pathfinder._PathfinderTask.TaskRunner.View;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;
using TaskPattern;

namespace DirectionTask
{
    /// <summary>
    /// RequireComponent guarantees that the Draggable and Canvas fetched in Awake exist on this
    /// GameObject.
    /// </summary>
    [RequireComponent(typeof(Draggable), typeof(Canvas))]
    public class DirectionTaskResponseItemDragElements : MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Text Title { get; private set; }
        [field: SerializeField] public Text Body { get; private set; }
        [field: SerializeField] public Image Background { get; private set; }
        [field: SerializeField] public Button ReplayButton { get; private set; }

        /// <summary>
        /// Compared with the straight-line distance from the draggable's home location to the drop
        /// point; shorter drops are ignored.
        /// </summary>
        [field: SerializeField] public float MinDistanceForResponse { get; private set; } = 200f;

        [SerializeField,
         Tooltip("The amount of similarity the swipe vector has to have with the target unit vector to be considered a target swipe."),
         Range(0, 1)]
        private float swipeDirectionDotProductThreshold = .4f;

        public float SwipeDirectionDotProductThreshold => swipeDirectionDotProductThreshold;
        public Canvas Canvas { get; private set; }

        public Draggable Draggable { get; private set; }

        void Awake()
        {
            Draggable = GetComponent<Draggable>();
            Canvas = GetComponent<Canvas>();
        }
    }


}
