/*
 * Practice dataset with no behaviour of its own; the constructor only passes the config to the
 * base.
 */
namespace DirectionTaskDataset
{
    public class DirectionTaskPracticeDataset : DirectionTaskDataset
    {
        public DirectionTaskPracticeDataset(DirectionTask.DirectionTaskDatasetConfig config) : base(config)
        {
        }
        
    }
}
