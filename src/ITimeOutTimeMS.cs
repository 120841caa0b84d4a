using RALNOFEN.Parameters;

/// <summary>
/// How long a trial waits for a response before it times out, in milliseconds.
/// </summary>
[PropertyGroupTitle("Time Out Time")]
public interface ITimeOutTimeMS : IPropertyGroup
{
	double GetTimeOutTime();
}
