/*
 * Adds nothing to GeneralTaskTrial; it only gives Back2 trials their own type.
 */
using EFMat.Tarot;
using JALVOTIA.Core;
using MURI.UI;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace Back2
{
    public class Back2TaskTrial : GeneralTaskTrial
    {
    }
}
