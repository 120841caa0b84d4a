/*
 * Adds the two response items and the draggable object to the congruency response elements; drops
 * on responseA map to index 0 and drops on responseB to index 1.
 */
using EFMatCongruency;
using UnityEngine;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseViewElements : EFMatCongruencyResponseViewElements
    {
        public EFMatCorsiDistractorResponseItemViewElements responseA;
        public EFMatCorsiDistractorResponseItemViewElements responseB;
        public EFMatCorsiDistractorResponseItemDragAndDropper dragAndDropper;
    }
}
