/*
 * Scene references for practice feedback: a container, separate correct and incorrect transforms,
 * and the comparison task's timing config.
 */
using UnityEngine;
using TaskPattern;

namespace EFMat {
public class EFMatPracticeFeedbackViewElements: MonoBehaviour, ITaskViewElements
    {
        public EFMatComparison.EFMatComparisonTimingConfig timingConfig;
        public Transform container;
        public Transform correct;
        public Transform incorrect;
    }
}
