/*
 * Accumulator output extended with the median response time in milliseconds.
 */
namespace GoNoGo
{
    public class GoNoGoSimpleRTTaskAccumulatorOutput : GoNoGoTaskAccumulatorOutput
    {
        public double MedianResponseTimesMS { get; set ; }
    }
}
