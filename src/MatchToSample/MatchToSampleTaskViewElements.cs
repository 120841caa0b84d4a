/*
 * Scene references for the task view: the container it shows and hides.
 */
using JALVOTIA.Core;
using UnityEngine;

namespace MatchToSample {
    public class MatchToSampleTaskViewElements : CoreTaskViewElements {
        public Transform container;
    }
}
