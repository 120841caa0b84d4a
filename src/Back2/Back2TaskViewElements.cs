/*
 * Scene references for Back2TaskView; container is the object activated on present and deactivated
 * on dismiss.
 */
using EFMat;
using JALVOTIA.Core;
using TaskPattern;
using UnityEngine;

namespace Back2
{
    public class Back2TaskViewElements : CoreTaskViewElements
    {
        public Transform container;
    }
}
