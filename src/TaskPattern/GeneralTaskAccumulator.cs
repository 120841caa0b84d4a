namespace TaskPattern
{
    /// <summary>
    /// Base accumulator. Every method does nothing and Output returns null; subclasses override
    /// these.
    /// </summary>
    public class GeneralTaskAccumulator : ITaskAccumulator
    {
        public void AddTrialOutput(ITaskTrialOutput trialOutput)
        {
            
        }

        public virtual void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput) {
            
        }

        public virtual ITaskAccumulatorOutput Output() {
            return null;
        }
    }
}
