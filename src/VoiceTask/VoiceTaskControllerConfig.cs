/*
 * Holds the view elements and task config read by VoiceTaskController.BuildTasks.
 */
using TaskPattern;

namespace VoiceTask
{
    public class VoiceTaskControllerConfig : ITaskControllerConfig
    {
        public VoiceTaskControllerViewElements viewElements;
        public VoiceTaskConfig taskConfig;
    }
}
