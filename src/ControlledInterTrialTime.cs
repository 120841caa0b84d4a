/*
 * Supplies an inter-trial time in milliseconds taken from the inherited controlled double
 * property. The attributes declare the editable fields with their defaults, lower and upper bounds
 * and unit.
 */
using RALNOFEN.Parameters;

[DoubleFieldDisplay("BaseValue", "Base Value", 1000, 0, double.MaxValue, "ms")]
[DoubleFieldDisplay("ConvergenceValue", "Convergence Value", 0, 0, double.MaxValue, "ms")]
[DoubleFieldDisplay("Min", "Minimum Value", 0, 0, double.MaxValue, "ms")]
[DoubleFieldDisplay("Max", "Maximum Value", 2000, 0, double.MaxValue, "ms")]
[DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, 1, 200, "")]
[DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, 1, 200, "")]
[DoubleFieldDisplay("BaseStepSize", "Base Step Size", 100, 0, double.MaxValue, "ms")]
public class ControlledInterTrialTime : ControlledSimpleDoubleProperty, IInterTrialsTimeMS
{
	/// <summary>
	/// Explicit interface implementation, reachable only through IInterTrialsTimeMS. It returns
	/// whatever GetValue yields at the moment of the call.
	/// </summary>
	double IInterTrialsTimeMS.GetInterTrialTime()
	{
		return GetValue();
	}
}
