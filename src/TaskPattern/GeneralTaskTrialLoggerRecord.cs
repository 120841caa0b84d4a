/*
 * Trial logger record wrapping a single trial output in a public field.
 */
namespace TaskPattern
{
    public class GeneralTaskTrialLoggerRecord : ITaskTrialLoggerRecord
    {
        public ITaskTrialOutput trialOutput;
    }
}
