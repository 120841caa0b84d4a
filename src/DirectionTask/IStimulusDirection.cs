using RALNOFEN.Parameters;

namespace DirectionTask
{
    /// <summary>
    /// Where a stage's trial directions come from: the pair of directions it uses and the
    /// direction of the next trial.
    /// </summary>
    [PropertyGroupTitle("Stimulus Direction")]
    public interface IStimulusDirection : IPropertyGroup
    {
        Input.DirectionMode DirectionMode { get; }

        DirectionTaskDataset.Input.StimulusDirection GetDirection();
    }
}
