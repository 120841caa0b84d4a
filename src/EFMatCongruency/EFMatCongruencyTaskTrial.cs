/*
 * Congruency trial type that adds nothing to GeneralTaskTrial.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskTrial : GeneralTaskTrial
    {
    }
}
