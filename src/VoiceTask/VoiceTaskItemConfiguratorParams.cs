/*
 * Update input of the item configurator; a null trial result tells it a new streak begins.
 */
using TaskPattern;
using Stimuli;

namespace VoiceTask
{
    public class VoiceTaskItemConfiguratorParams : ITaskItemConfiguratorParams
    {
        public ITaskTrialResult TrialResult { get; private set; }

        public VoiceTaskItemConfiguratorParams(ITaskTrialResult trialResult)
        {
            TrialResult = trialResult;
        }
    }
}
