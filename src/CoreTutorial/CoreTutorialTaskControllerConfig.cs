/*
 * Inputs the tutorial controller passes into CoreTutorialTasks: scene view elements and the task
 * config that each task gets a clone of.
 */
using TaskPattern;

namespace CoreTutorial
{
    public class CoreTutorialTaskControllerConfig : ITaskControllerConfig
    {
        public CoreTutorialTaskControllerViewElements viewElements;
        public CoreTutorialTaskConfig taskConfig;
    }
}
