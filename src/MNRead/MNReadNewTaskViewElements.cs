/*
 * Adds a container transform to the core task view elements.
 */
using JALVOTIA.Core;
using UnityEngine;
using NewMuri;

namespace MNRead
{
    public class MNReadNewTaskViewElements : CoreTaskViewElements
    {
        public Transform container;
    }
}
