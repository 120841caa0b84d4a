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

        /// <summary>
        /// This as T, or null. Tasks call it through their dynamically typed GeneralTask property,
        /// where the extension method of the same name cannot bind.
        /// </summary>
        public T CastToConcreteType<T>() where T : class
        {
            return this as T;
        }
    }
}
