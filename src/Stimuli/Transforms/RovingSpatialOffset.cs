/*
 * Supplies a spatial offset taken from the DoubleValue of a randomizing linear double property,
 * with defaults of −20° to 20° bounds, a 0° central value and a 10° roving radius.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [EnumDropdownDisplay("GenerationFrequency", "Generation Frequency", 1, "GenFreq123")]
    [DoubleFieldDisplay("LowerBound", "Spatial Offset Lower Bound", -20, -90, 90, "°")]
    [DoubleFieldDisplay("UpperBound", "Spatial Offset Upper Bound", 20, -90, 90, "°")]
    [DoubleFieldDisplay("CentralValue", "Spatial Offset Central Value", 0, -90, 90, "°")]
    [DoubleFieldDisplay("RovingRadius", "Spatial Offset Roving Radius", 10, 0, 180, "°")]
    public class RovingSpatialOffset: RandomizingLinearDoubleProperty, ISpatialOffset
    {
        #region ISpatialOffset
        double ISpatialOffset.GetOffset() => DoubleValue;
        #endregion
    }
}
