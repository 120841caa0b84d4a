/*
 * Holds the view elements and task config that the controller passes to ForagingTaskTasks.
 */
using TaskPattern;
using UnityEngine;

namespace ForagingTask
{
    public class ForagingTaskControllerConfig : ITaskControllerConfig
    {
        public ForagingTaskControllerViewElements viewElements;
        
        public ForagingTaskConfig taskConfig;
    }
}
