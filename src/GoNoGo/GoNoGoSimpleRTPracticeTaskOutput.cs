/*
 * Practice result that carries the median response time in milliseconds.
 */
namespace GoNoGo
{
    using EFMat;

    public class GoNoGoSimpleRTPracticeTaskOutput : EFMatTaskOutput
    {
        public double medianResponseTime;
    }
}
