/*
 * Scene references for one block: the container, an image inside a sliding sprite container, the
 * hole layers, and a rotationContainer used as a position target when the layout is flipped.
 */
using TMPro;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCorsi
{
    public class EFMatCorsiStimulusItemViewElements: MonoBehaviour, ITaskViewElements
    {
		public Transform container;
        public Image image;
        public Transform spriteContainer;
		public GameObject holeBackground;
		public GameObject holeForeground;
		public GameObject rotationContainer;
    }
}
