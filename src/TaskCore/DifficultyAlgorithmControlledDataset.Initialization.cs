using Algorithm.AdaptiveDifficultyAlgorithm;

namespace TaskCore
{
    public abstract partial class DifficultyAlgorithmControlledDataset<DatasetItemType>
    where DatasetItemType : class
    {
        /// <summary>
        /// Runs once, before the first trial: the algorithm is initialized, then a saved state
        /// (when given and the algorithm can take one) is applied on top of it.
        /// </summary>
        private void InitializeAlgorithm()
        {
            if (algorithmInitialized)
            {
                return;
            }

            algorithmInitialized = true;
            Algorithm.Initialize();
            if (!serializedState.IsNull && Algorithm is ISerializableAdaptiveDifficultyAlgorithm serializable)
            {
                serializable.DeserializeState(serializedState, true);
            }
        }
    }
}
