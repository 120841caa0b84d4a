/*
 * Exception type with a message-only constructor and a message-plus-inner-exception constructor,
 * both passing through to Exception.
 */
using System;

namespace Stimuli
{
    public class SubmitNewBatteryStageException : Exception
    {
        public SubmitNewBatteryStageException(string message) : base(message)
        {
        }

        public SubmitNewBatteryStageException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
    
}
