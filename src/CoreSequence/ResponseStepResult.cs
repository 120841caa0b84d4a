using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// Container for the value and timing and timeout results of a response node.
    /// </summary>
    public class ResponseStepResult<T>
    {
        public bool TimedOut;
        public T Value;
        
        /// <summary>
        /// A value of -1 means not recorded, e.g. before the step ran or after a timed-out
        /// override.
        /// </summary>
        public double StartTime;
        public double StartTimeHardware;
        public double ResponseTime;
        public double ResponseTimeHardware;
    }
}
