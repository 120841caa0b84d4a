/*
 * Pairs the scene view elements with the task config that CreateTasks passes on.
 */
using TaskPattern;

namespace EFMatFluency
{
    public class EFMatFluencyTaskControllerConfig : ITaskControllerConfig
    {
        public EFMatFluencyTaskControllerViewElements viewElements;
        public EFMatFluencyTaskConfig taskConfg;
    }
}
