/*
 * Tutorial response view whose present and dismiss overrides do no work and both return false.
 */
using JALVOTIA.Core;
using System;
using UnityEngine;
using TaskPattern;
using Random = UnityEngine.Random;
using UnityEngine.UI;

namespace JALVOTIA
{
    public class JalvotiaTutorialResponseView : TaskPattern.GeneralTaskResponseView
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
