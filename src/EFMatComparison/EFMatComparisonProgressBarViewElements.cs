/*
 * Scene references the progress bar view needs: the container it shows and the slider it drives.
 */
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;

namespace EFMatComparison
{
    public class EFMatComparisonProgressBarViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
        public Slider slider;
    }
}
