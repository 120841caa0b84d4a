/*
 * Holds the image reference for one distractor slot prefab.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Ufov
{
    public class UfovDistractorSlotElements : MonoBehaviour, ITaskViewElements
    {
        public Image image;
    }
}
