/*
 * Supplies padding durations in seconds from settings entered in milliseconds: disabled gives 0,
 * fixed converts its stored value, and roving converts the randomized value from its base class.
 */
using RALNOFEN.Audio;
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    
    [PropertyChoiceTitle("Disabled")]
    public class DisabledPaddingDuration : StimulusPropertyGroup, IPaddingDuration
    {
        double IPaddingDuration.GetDuration()
        {
            return 0;
        }
    }
    
    [DoubleFieldDisplay(nameof(Value), "Duration", defaultValue:500, minValue: 0, maxValue: 10000, "ms")]
    public class FixedPaddingDuration : SimpleValueStore<double>, IPaddingDuration
    {
        double IPaddingDuration.GetDuration()
        {
            // Milliseconds to seconds, e.g. the default 500 ms returns 0.5.
            return 0.001 * Value;
        }
    }

    [EnumDropdownDisplay(nameof(GenerationFrequency), "Generation Frequency", defaultValue:2, "GenFreq023")]
    [DoubleFieldDisplay(nameof(LowerBound), "Duration Lower Bound", defaultValue: 300, minValue: 0, maxValue: 10000, "ms")]
    [DoubleFieldDisplay(nameof(UpperBound), "Duration Upper Bound", defaultValue: 700, minValue: 0, maxValue: 10000, "ms")]
    [DoubleFieldDisplay(nameof(CentralValue), "Duration Central Value", defaultValue: 500, minValue: 0, maxValue: 10000, "ms")]
    [DoubleFieldDisplay(nameof(RovingRadius), "Duration Roving Radius", defaultValue: 200, minValue: 0, maxValue: 10000, "ms")]
    [DoubleFieldDisplay(nameof(RovingRadialFactor), "Duration Roving Radial Factor", defaultValue: 2, minValue: 1, maxValue: 100_000, "")]
    public class RovingPaddingDuration : RandomizingDoubleProperty, IPaddingDuration
    {
        double IPaddingDuration.GetDuration()
        {
            // Same conversion applied to the randomized value; the default bounds of 300 and 700
            // ms become 0.3 and 0.7 seconds.
            return 0.001 * DoubleValue;
        }
    }
}
