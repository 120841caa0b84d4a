/*
 * Tutorial stimulus view whose present and dismiss overrides do no work and both return false.
 */
using JALVOTIA.Core;
using System;
using UnityEngine;
using UnityEngine.UI;
using TaskPattern;
using Random = UnityEngine.Random;

namespace JALVOTIA
{
    public class JalvotiaTutorialStimulusView : TaskPattern.GeneralTaskView
    {

        protected override bool DoPresent()
        {
            return false;
        }
        protected override bool DoDismiss()
        {
            return false;
        }
    }
}
