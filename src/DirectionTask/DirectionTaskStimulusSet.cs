/*
 * Builds a fixed list of three directions, None, Up and Down in that order, when constructed; its
 * default direction is Up.
 */
using System.Collections.Generic;

namespace DirectionTask
{
    public class DirectionTaskStimulusSet
    {
        List<DirectionTaskDataset.Input.StimulusDirection> directions;
        const DirectionTaskDataset.Input.StimulusDirection DefaultDirection = DirectionTaskDataset.Input.StimulusDirection.Up;

        public DirectionTaskStimulusSet()
        {
            directions = CreateDirections();
        }

        List<DirectionTaskDataset.Input.StimulusDirection> CreateDirections() =>
            new List<DirectionTaskDataset.Input.StimulusDirection>(){DirectionTaskDataset.Input.StimulusDirection.None, DirectionTaskDataset.Input.StimulusDirection.Up, DirectionTaskDataset.Input.StimulusDirection.Down};
    }
}
