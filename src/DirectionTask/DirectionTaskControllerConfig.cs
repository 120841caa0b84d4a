/*
 * Holds the view elements and task config that the controller copies into its task list builder.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionTaskControllerConfig : ITaskControllerConfig
    {
        public DirectionTaskControllerViewElements viewElements;
        public DirectionTaskConfig taskConfig;
    }
}
