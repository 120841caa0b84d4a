/*
 * Pairs the controller's view elements with the task config it runs.
 */
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyTaskControllerConfig : ITaskControllerConfig
    {
        public EFMatCongruencyTaskControllerViewElements viewElements;

        public EFMatCongruencyTaskConfig taskConfg;
    }
}
