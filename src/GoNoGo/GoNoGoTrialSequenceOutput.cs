/*
 * Holds one trial's collectible and nav responses with the response step's start and response
 * times, which GoNoGoTask.DoPostTrial subtracts to add to its cumulative time.
 */
using CoreSequence;

namespace GoNoGo
{
    public class GoNoGoTrialSequenceOutput : GeneralTrialSequenceOutput
    {
        public GoNoGoCollectibleResponse CollectibleResponse { get; set; }
        public GoNoGoNavResponse NavResponse { get; set; }
        public double StartTime { get; set; }
        public double ResponseTime { get; set; }
    }
}
