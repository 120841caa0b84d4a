/*
 * Supplies a fixed inter-trial time in milliseconds, 1000 by default, from Value.
 */
using RALNOFEN.Parameters;

[DoubleFieldDisplay("Value", "Inter Trial Time", 1000, 0, double.MaxValue, "ms")]
public class FixedInterTrialTime : SimpleValueStore<double>, IInterTrialsTimeMS
{
	double IInterTrialsTimeMS.GetInterTrialTime()
	{
		return Value;
	}
}
