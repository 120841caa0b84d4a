/*
 * Supplies a spatial offset in degrees from a controllable double property, with editor defaults
 * of a 10° base, a 0° convergence value and an allowed range of 0° to 30°.
 */
using RALNOFEN.Parameters;

namespace Stimuli.Transforms
{
    /// <summary>
    /// An <see cref="ISpatialOffset"/> paddingDuration who values may be controlled by an attached <see cref="ControlToken"/>.
    /// </summary>
    [DoubleFieldDisplay("BaseValue", "Base Spatial Offset", 10, minValue: -90.0, maxValue: 90.0, postpend: "°")]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Spatial Offset", 0, minValue: -90.0, maxValue: 90.0, postpend: "°")]
    [DoubleFieldDisplay("Min", "Minimum Spatial Offset", 0, minValue: -90.0, maxValue: 90.0, postpend: "°")]
    [DoubleFieldDisplay("Max", "Maximum Spatial Offset", 30, minValue: -90.0, maxValue: 90.0, postpend: "°")]
    [DoubleFieldDisplay("BaseMajorFactor", "Base Major Factor", 2, minValue: 1.0, maxValue: 100.0, postpend: "")]
    [DoubleFieldDisplay("StepsToMajorFactor", "Steps To Major Factor", 10, minValue: 1.0, maxValue: 100.0, postpend: "")]
    [DoubleFieldDisplay("BaseStepSize", "Base Step Size", 1, minValue: 0.0, maxValue: 180.0, postpend: "°")]
    public class ControlledSpatialOffset: ControlledSimpleDoubleProperty, ISpatialOffset
    {
        #region ISpatialOffset
        /// <summary>
        /// The controlled value is returned unchanged, in degrees, and is read afresh on each call;
        /// unlike the padding-duration counterpart, no unit conversion is applied.
        /// </summary>
        double ISpatialOffset.GetOffset() => GetValue();
        #endregion
    }
}
