using RALNOFEN.Parameters;

/// <summary>
/// The time between two trials, in milliseconds.
/// </summary>
[PropertyGroupTitle("Inter Trial Time")]
public interface IInterTrialsTimeMS : IPropertyGroup
{
	double GetInterTrialTime();
}
