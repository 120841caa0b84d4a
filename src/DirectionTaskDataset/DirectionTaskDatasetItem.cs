/*
 * Fixed record of one trial: the direction shown and whether it counts as a target. The dataset
 * sets IsTarget to true for Left and Down.
 */
namespace DirectionTaskDataset
{
    public class DirectionTaskDatasetItem
    {
        public global::DirectionTaskDataset.Input.StimulusDirection StimDirection { get; private set; }
        public bool IsTarget { get; private set; }

        public DirectionTaskDatasetItem(global::DirectionTaskDataset.Input.StimulusDirection stimDirection, bool isTarget)
        {
            this.StimDirection = stimDirection;
            this.IsTarget = isTarget;
        }
    }
}
