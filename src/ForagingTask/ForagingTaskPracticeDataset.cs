/*
 * A dataset subclass that adds nothing and behaves exactly like ForagingTaskDataset.
 */
namespace ForagingTask
{
    public class ForagingTaskPracticeDataset : ForagingTaskDataset
    {
        public ForagingTaskPracticeDataset(ForagingTaskDatasetConfig config) : base(config)
        {
        }
    }
}
