/*
 * Exposes a maximum answer count through IMaxAnswer by returning the inherited controlled integer
 * value. The attributes declare eight integer fields, each with a display name, a default, and
 * then a minimum and maximum in the same order as the annotated attribute on FixedMaxAnswer. For
 * example, Max defaults to 5 within 2 to 10.
 */
using RALNOFEN.Parameters;

[IntFieldDisplay(variableName: "BaseValue", displayVariableName: "Base Max Answer", defaultValue: 2, 2, 10)]
[IntFieldDisplay(variableName: "ConvergenceValue", displayVariableName: "Convergence Amplitude", defaultValue: 0, 0, 90)]
[IntFieldDisplay(variableName: "Min", displayVariableName: "Minimum", defaultValue: 2, 2, 10)]
[IntFieldDisplay(variableName: "Max", displayVariableName: "Maximum", defaultValue: 5, 2, 10)]
[IntFieldDisplay(variableName: "StandardValue", displayVariableName: "Standard", defaultValue: 2, 2, 10)]
[IntFieldDisplay(variableName: "BaseMajorFactor", displayVariableName: "Base Major Factor", defaultValue: 2, 1, 10)]
[IntFieldDisplay(variableName: "StepsToMajorFactor", displayVariableName: "Steps To Major Factor", defaultValue: 10, 1, 10)]
[IntFieldDisplay(variableName: "BaseStepSize", displayVariableName: "Base Step Size", defaultValue: 1, 0, 10)]
public class ControlledMaxAnswer : RALNOFEN.Parameters.ControlledSimpleIntProperty, IMaxAnswer
{
    /// <summary>
    /// This is an explicit interface implementation, so it can be called only through an IMaxAnswer
    /// reference. It forwards to the base class's GetValue.
    /// </summary>
    int IMaxAnswer.GetMax()
    {
        return GetValue();
    }
}
