/*
 * General task view whose elements are reached as controller view elements; the cast gives null if
 * the assigned elements are of another type.
 */
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskControllerView : GeneralTaskView
    {
        private EFMatCongruencyTaskControllerViewElements _elements => Elements as EFMatCongruencyTaskControllerViewElements;
    }
}
