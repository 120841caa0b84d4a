/*
 * Three interchangeable sources for the louder-ear tone level in dB, all read through
 * ILouderEarLevel.GetLevel: a fixed value, a randomized value from RandomizingDoubleProperty, and
 * an adaptively controlled value from ControlledSimpleDoubleProperty. Each class only maps
 * GetLevel onto its base class's current value, so when a roving or controlled level changes is
 * decided by those base classes.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [DoubleFieldDisplay(nameof(Value), "Tone Level", defaultValue:50, minValue: -100, maxValue: 200, "dB")]
    public class FixedLouderEarLevel : SimpleValueStore<double>, ILouderEarLevel
    {
        double ILouderEarLevel.GetLevel()
        {
            return Value;
        }
    }

    /// <summary>
    /// The defaults describe a window of 47 to 53 dB, which is the central value 50 plus or minus
    /// the roving radius 3.
    /// </summary>
    [EnumDropdownDisplay(nameof(GenerationFrequency), "Generation Frequency", defaultValue:2, "GenFreq023")]
    [DoubleFieldDisplay(nameof(LowerBound), "Tone Level Lower Bound", defaultValue: 47, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(UpperBound), "Tone Level Upper Bound", defaultValue: 53, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(CentralValue), "Tone Level Central Value", defaultValue: 50, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(RovingRadius), "Tone Level Roving Radius", defaultValue: 3, minValue: 0, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(RovingRadialFactor), "Tone Level Roving Radial Factor", defaultValue: 2, minValue: 1, maxValue: 100_000, "")]
    public class RovingLouderEarLevel : RandomizingDoubleProperty, ILouderEarLevel
    {
        double ILouderEarLevel.GetLevel()
        {
            return DoubleValue;
        }
    }

    [DoubleFieldDisplay(nameof(BaseValue), "Base Tone Level", defaultValue: 50, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(ConvergenceValue), "Convergence Tone Level", defaultValue: 0, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(Min), "Minimum Tone Level", defaultValue: -20, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(Max), "Maximum Tone Level", defaultValue: 90, minValue: -100, maxValue: 200, "dB")]
    [DoubleFieldDisplay(nameof(BaseMajorFactor), "Base Major Factor", defaultValue: 2, minValue: 1, maxValue: 200, "")]
    [DoubleFieldDisplay(nameof(StepsToMajorFactor), "Steps To Major Factor", defaultValue: 10, minValue: 1, maxValue: 200, "")]
    [DoubleFieldDisplay(nameof(BaseStepSize), "Base Step Size", defaultValue: 2, minValue: 0, maxValue: 200, "dB")]
    public class ControlledLouderEarLevel : ControlledSimpleDoubleProperty, ILouderEarLevel
    {
        /// <summary>
        /// The defaults start from a 50 dB base with Min -20 and Max 90; how steps move the value
        /// is handled by ControlledSimpleDoubleProperty.
        /// </summary>
        double ILouderEarLevel.GetLevel()
        {
            return GetValue();
        }
    }
}
