/*
 * Exposes the Transform that the tutorial view activates on present and deactivates on dismiss.
 */
using UnityEngine;
using TaskPattern;
namespace CoreTutorial
{
    public class CoreTutorialTaskViewElements : MonoBehaviour, ITaskViewElements
    {
        public Transform container;
    }

}
