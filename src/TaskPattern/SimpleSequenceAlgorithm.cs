/*
 * Step counter for a sequence whose fixed length comes from a SimpleSequenceAlgorithmConfig.
 * IsDone, Count and GetValue read the counter, while SetResult moves the index by one.
 */
namespace TaskPattern
{
    public class SimpleSequenceAlgorithm : ITaskAlgorithm
    {
        protected SimpleSequenceAlgorithmConfig _config = null;
        protected int _sequenceIndex = 0;

        public ITaskAlgorithm Configure(ITaskAlgorithmConfig config)
        {
            // A config of any other type becomes null here, so IsDone then returns true and Count
            // returns 0.
            _config = config as SimpleSequenceAlgorithmConfig;
            return this;
        }

        public bool IsDone()
        {
            if (_config == null)
                return true;

            // With a length of 3, three increasing SetResult calls take the index from 0 to 3, and
            // IsDone turns true.
            return _sequenceIndex >= _config.SequenceLength;
        }

        public int Count()
        {
            if (_config != null)
                return _config.SequenceLength;

            return 0;
        }

        public void SetResult(ITaskAlgorithmResult result = null, bool increase = true)
        {
            _sequenceIndex += increase ? 1 : -1;
        }

        public ITaskAlgorithmValue GetValue()
        {
            return new SimpleSequenceAlgorithmValue(_sequenceIndex);
        }

        public ITaskAlgorithmValue GetPropertiesAsValue()
        {
            return null;
        }
    }
}
