/*
 * Holds the container that Back2TaskView activates and deactivates.
 */
using JALVOTIA.Core;
using UnityEngine;

namespace NewBack2
{
    public class Back2TaskViewElements : CoreTaskViewElements
    {
        public Transform container;
    }
}
