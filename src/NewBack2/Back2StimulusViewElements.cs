/*
 * Holds the one stimulus slot and the transform whose local scale Back2StimulusView sets from
 * stimulusScale.
 */
using JALVOTIA.Core;

using UnityEngine;
using UnityEngine.UI;

namespace NewBack2
{
    public class Back2StimulusViewElements : CoreStimulusViewElements
    {

        public Back2StimulusItemViewElements stimA;
        public Transform stimScalingContainer;
    }
}
