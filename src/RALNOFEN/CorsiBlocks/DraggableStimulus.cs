using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace RALNOFEN.CorsiBlocks
{
    /// <summary>
    /// The animal of the Complex Corsi distractor: a dog (for the bone) or a monkey (for the
    /// banana), dragged onto a DragToDropSpot. A drop anywhere else sends it home.
    /// </summary>
    public class DraggableStimulus : MonoBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        [SerializeField]
        private Image image;

        public bool IsDog { get; set; }

        public bool IsDragging { get; private set; }

        private bool dragEnabled = true;
        private Vector3 homePosition;
        private Vector3 offset;

        private void Awake()
        {
            homePosition = transform.localPosition;
        }

        public void SetDragBool(bool enableDrag)
        {
            dragEnabled = enableDrag;
        }

        public void SetStimulusSprite(Sprite sprite)
        {
            image.sprite = sprite;
        }

        /// <summary>
        /// Ends a drag in progress and puts the animal back home.
        /// </summary>
        public void CancelDrag()
        {
            IsDragging = false;
            transform.localPosition = homePosition;
        }

        void IBeginDragHandler.OnBeginDrag(PointerEventData eventData)
        {
            if (!dragEnabled) return;
            IsDragging = true;
            offset = (Vector3)eventData.position - transform.position;
        }

        void IDragHandler.OnDrag(PointerEventData eventData)
        {
            if (!IsDragging) return;
            transform.position = (Vector3)eventData.position - offset;
        }

        void IEndDragHandler.OnEndDrag(PointerEventData eventData)
        {
            // A drop on a spot is taken by the spot's OnDrop, which comes first.
            CancelDrag();
        }
    }
}
