using Cysharp.Threading.Tasks;
using TaskPattern;

namespace CoreSequence
{
    /// <summary>
    /// A simple step simply does one thing: it is used to communicate characteristics of the sequence to the outside world.
    /// </summary>
    public class AbortRequestStep : BaseSequenceStep, ITaskAbortRequestSource
    {
        /// <summary>
        /// Read by SimpleSequence after the step runs; the step itself does nothing.
        /// </summary>
        public AbortRequest AbortRequest { get; private set; }
        
        public AbortRequestStep(AbortRequest request)
        {
            AbortRequest = request;
        }
    }
}
