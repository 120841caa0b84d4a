/*
 * Pauses a sequence until outside code calls Continue the required number of times on a handle.
 * The step passes that handle to the event dispatcher's handlers when it starts.
 */
using System.Threading;
using Cysharp.Threading.Tasks;

namespace CoreSequence
{
    /// <summary>
    /// A step that waits until a continue signal is triggered.
    /// </summary>
    public class YieldStep : BaseSequenceStep
    {
        private string key;
        private int numContinuesRequired;

        private SequenceContinueHandle continueHandle;
        
        public YieldStep(string key = "", int numContinuesRequired = 1)
        {
            this.key = key;
            this.numContinuesRequired = numContinuesRequired;
            // Each step owns one handle, and Reset replaces it so Continue counts from an earlier
            // run do not carry over.
            continueHandle = new SequenceContinueHandle();
        }

        public override async UniTask RunAsync(CancellationToken ct)
        {
            tools.EventDispatcher.OnSequenceYielded(key, continueHandle);
            
            // With numContinuesRequired 2, two Continue calls are needed, including any made
            // during OnSequenceYielded. A value of 0 or less ends the step right after the
            // handlers are notified.
            while (continueHandle.NumContinuedReceived < numContinuesRequired)
            {
                await UniTask.Yield(ct);
                ct.ThrowIfCancellationRequested();
            }
        }

        public override void Reset()
        {
            base.Reset();
            continueHandle = new SequenceContinueHandle();
        }
    }

    public class SequenceContinueHandle : ISequenceContinueHandle
    {
        public int NumContinuedReceived { get; private set; }
        
        public void Continue()
        {
            // Only counts calls; the YieldStep polls this count each frame.
            NumContinuedReceived++;
        }
    }
}
