/*
 * Scene references for a draggable response item: title, body, background, replay button, plus the
 * swipe distance and direction thresholds.
 */
using System;
using System.Numerics;
using TaskPattern;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vector3 = UnityEngine.Vector3;

namespace ForagingTask
{
    [RequireComponent(typeof(Draggable), typeof(Canvas))]
    public class ForagingTaskResponseItemDragElements :
        MonoBehaviour, ITaskViewElements
    {
        [field: SerializeField] public Text Title { get; private set; }
        [field: SerializeField] public Text Body { get; private set; }
        [field: SerializeField] public Image Background { get; private set; }
        [field: SerializeField] public Button ReplayButton { get; private set; }
        [field: SerializeField] public float MinDistanceForResponse { get; private set; } = 200;
        
        [SerializeField]
        [Tooltip("The amount of similarity the swipe vector has to have with the target unit vector to be considered a target swipe.")]
        [Range(0, 1)]
        private float swipeDirectionDotProductThreshold = 0.4f;
        /// <summary>
        /// Read-only view of the serialized threshold. The inspector's Range attribute keeps it
        /// between 0 and 1 when it is edited there.
        /// </summary>
        public float SwipeDirectionDotProductThreshold => swipeDirectionDotProductThreshold;

        public Canvas Canvas { get; private set; }
        public Draggable Draggable { get; private set; }

        /// <summary>
        /// RequireComponent ensures a Draggable and a Canvas exist on this object, so both lookups
        /// find one.
        /// </summary>
        private void Awake()
        {
            Draggable = GetComponent<Draggable>();
            Canvas = GetComponent<Canvas>();
        }
    }
}
