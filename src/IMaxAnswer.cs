using RALNOFEN.Parameters;

/// <summary>
/// The most answers a trial takes.
/// </summary>
[PropertyGroupTitle("Max Answer")]
public interface IMaxAnswer : IPropertyGroup
{
	int GetMax();
}
