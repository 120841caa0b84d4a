/*
 * A general trial plus a TrialNumber, which GoNoGoTask.NextTrial increments on the reused
 * instance.
 */
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskTrial : GeneralTaskTrial
    {
        public int TrialNumber { get; set; }
    }
}
