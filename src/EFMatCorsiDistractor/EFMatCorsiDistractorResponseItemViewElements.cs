/*
 * Scene references for one response item: the container shown on present, the image that receives
 * its sprite, and the button whose clicks count as a tap.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCorsiDistractor
{
    public class EFMatCorsiDistractorResponseItemViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public CanvasGroup canvasGroup;
        public Image image;
        public Button button;
    }
}
