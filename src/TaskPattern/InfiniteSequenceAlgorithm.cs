/*
 * Step counter for task sequences that never reports completion. Configure ignores its config,
 * SetResult moves the index up or down by one regardless of the result, and GetValue wraps the
 * current index in a new value object.
 */
namespace TaskPattern
{
    public class InfiniteSequenceAlgorithm : ITaskAlgorithm
    {
        protected int _sequenceIndex = 0;

        public ITaskAlgorithm Configure(ITaskAlgorithmConfig config)
        {
            return this;
        }

        public bool IsDone()
        {
            return false;
        }

        public void SetResult(ITaskAlgorithmResult result = null, bool increase = true)
        {
            // Decreasing from 0 gives -1; nothing clamps the index.
            _sequenceIndex += increase ? 1 : -1;
        }

        public ITaskAlgorithmValue GetValue()
        {
            return new InfiniteSequenceAlgorithmValue(_sequenceIndex);
        }

        public ITaskAlgorithmValue GetPropertiesAsValue()
        {
            return null;
        }
    }

    public class InfiniteSequenceAlgorithmValue : ITaskAlgorithmValue
    {
        public InfiniteSequenceAlgorithmValue(int sequenceIndex)
        {
            SequenceIndex = sequenceIndex;
        }

        public int SequenceIndex { get; private set; }
    }
}
