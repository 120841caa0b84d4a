/*
 * Parameters holding a trial's result, output and index as public fields.
 */
namespace TaskPattern
{
    public class GeneralTaskItemConfiguratorParams: ITaskItemConfiguratorParams
    {
        public ITaskTrialResult trialResult;
        public ITaskTrialOutput trialOutput;
        public int trialIndex;
    }
}
