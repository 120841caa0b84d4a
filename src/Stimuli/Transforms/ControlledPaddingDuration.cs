/*
 * Supplies a padding duration from a controllable double property, converting the millisecond
 * value set in the editor to seconds when it is asked through IPaddingDuration.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    /// <summary>
    /// An <see cref="IPaddingDuration"/> paddingDuration who values may be controlled by an attached <see cref="ControlToken"/>.
    /// </summary>
    [DoubleFieldDisplay("BaseValue", "Base Duration", 500, minValue: 0.0, maxValue: 10000.0, postpend: "ms")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Duration", 0, minValue: 0.0, maxValue: 10000.0, postpend: "ms")]
    [DoubleFieldDisplay("Min", "Minimum Duration", 0, minValue: 0.0, maxValue: 10000.0, postpend: "ms")]
    [DoubleFieldDisplay("Max", "Maximum Duration", 1000, minValue: 0.0, maxValue: 10000.0, postpend: "ms")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, minValue: 1.0, maxValue: 10000.0, postpend: "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, minValue: 1.0, maxValue: 10000.0, postpend: "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 2, minValue: 0.0, maxValue: 10000.0, postpend: "ms")]
    public class ControlledPaddingDuration: ControlledSimpleDoubleProperty, IPaddingDuration
    {
        #region IPaddingDuration
        double IPaddingDuration.GetDuration()
        {
            const double MILLISECOND = 1.0 / 1000.0;

            // The controlled value is in the millisecond units that the display attributes
            // declare; scaling by 1/1000 turns the default base of 500 into 0.5 and the 1000 ms
            // maximum into 1.
            return MILLISECOND * GetValue();
        }
        #endregion
    }
}
