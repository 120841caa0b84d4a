/*
 * Supplies a fixed time-out in milliseconds, 10000 by default, from Value.
 */
using RALNOFEN.Parameters;

[DoubleFieldDisplay("Value", "Time Out Time", 10000, 0, double.MaxValue, "ms")]
public class FixedTimeOutTimeMS : SimpleValueStore<double>, ITimeOutTimeMS
{
	double ITimeOutTimeMS.GetTimeOutTime()
	{
		return Value;
	}
}
