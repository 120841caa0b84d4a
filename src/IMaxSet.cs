using RALNOFEN.Parameters;

/// <summary>
/// The most response sets a trial block gives before the task moves on to the next block.
/// </summary>
[PropertyGroupTitle("Max Set")]
public interface IMaxSet : IPropertyGroup
{
	int GetMax();
}
