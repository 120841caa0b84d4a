/*
 * Exposes the container transform that the Stroop task view shows and hides.
 */
using JALVOTIA.Core;
using UnityEngine;

namespace NewDmccStroop
{
    public class DmccStroopTaskViewElements : CoreTaskViewElements
    {
        public Transform container;
    }
}
