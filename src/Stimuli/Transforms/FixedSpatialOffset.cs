/*
 * Supplies a constant spatial offset by returning the stored Value unchanged, in degrees from −90
 * to 90 as its display attribute sets.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    [DoubleFieldDisplay("Value", "Spatial Offset", 0, minValue: -90, maxValue: 90, postpend: "°")]
    public class FixedSpatialOffset: SimpleValueStore<double>, ISpatialOffset
    {
        #region ISpatialOffset
        double ISpatialOffset.GetOffset() => Value;
        #endregion
    }
}
