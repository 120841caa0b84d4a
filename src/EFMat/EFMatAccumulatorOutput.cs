using TaskPattern;

namespace EFMat
{

/// <summary>
/// Has no members. It is the type returned by EFMatAccumulator.Output(), and subclasses add result
/// fields to it.
/// </summary>
public class EFMatAccumulatorOutput: ITaskAccumulatorOutput
{
    /// <summary>
    /// The accumulator's summary columns.
    /// </summary>
    public EFMatAccumulatorStats stats;

}
}
