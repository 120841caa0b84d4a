/*
 * Fluency controller view exposing its Elements cast to the fluency view elements type.
 */
using MoreMountains.Feedbacks;
using TaskPattern;
using UnityEngine;

namespace EFMatFluency
{
    public class EFMatFluencyTaskControllerView : GeneralTaskView
    {
        private EFMatFluencyTaskControllerViewElements _elements => Elements as EFMatFluencyTaskControllerViewElements;
    }
}
