using Cognitive.CorsiBlocks;
using UnityEngine;
using UnityEngine.EventSystems;

namespace RALNOFEN.CorsiBlocks
{
    /// <summary>
    /// A place of the Complex Corsi distractor, the bone (for dogs) or the banana (for monkeys).
    /// The animal is dropped on it, or, when dragging is off, the spot is tapped. The engine hears
    /// whether the animal found its place and ends the distractor.
    /// </summary>
    public class DragToDropSpot : MonoBehaviour, IDropHandler, IPointerClickHandler
    {
        /// <summary>
        /// True for the bone, false for the banana.
        /// </summary>
        [SerializeField]
        private bool acceptsDog;

        void IDropHandler.OnDrop(PointerEventData eventData)
        {
            DraggableStimulus stimulus = eventData.pointerDrag != null ? eventData.pointerDrag.GetComponent<DraggableStimulus>() : null;
            if (stimulus != null && stimulus.IsDragging) Place(stimulus);
        }

        void IPointerClickHandler.OnPointerClick(PointerEventData eventData)
        {
            NeoCorsiBlocksEngine engine = GetComponentInParent<NeoCorsiBlocksEngine>();
            if (engine == null || engine.DragEnabled()) return;
            DraggableStimulus stimulus = transform.parent.GetComponentInChildren<DraggableStimulus>();
            if (stimulus != null) Place(stimulus);
        }

        private void Place(DraggableStimulus stimulus)
        {
            NeoCorsiBlocksEngine engine = GetComponentInParent<NeoCorsiBlocksEngine>();
            stimulus.CancelDrag();
            stimulus.gameObject.SetActive(false);
            if (engine == null) return;
            engine.DistractorCorrectness(stimulus.IsDog == acceptsDog);
            engine.DistractorEnded();
        }
    }
}
