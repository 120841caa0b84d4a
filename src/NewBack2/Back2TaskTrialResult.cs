using TaskPattern;

namespace NewBack2
{
    // Task specific trial result. This class holds the results of every pertinent variable
    // and the solution to any calculations using those test variables here.
    public class Back2TaskTrialResult : GeneralTaskTrialResult
    {
        /// <summary>
        /// HW fields hold the hardware-clock counterparts of the matching times.
        /// </summary>
        public double presentationTime;
        public double responseTime;
        public double responseTimeHW;
        public double responseStartTime;
        public double responseStartTimeHW;
        /// <summary>
        /// -1 on timeout, otherwise the button index 0 or 1.
        /// </summary>
        public int response;
        public int correctResponse;
    }
}
