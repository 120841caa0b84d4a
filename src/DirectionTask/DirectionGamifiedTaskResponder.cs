/*
 * Responder for the gamified direction task. It turns off the base time-out and fills the output
 * with times that the gamified response view got through custom task events.
 */
using TaskPattern;

namespace DirectionTask
{
    public class DirectionGamifiedTaskResponder : DirectionTaskResponder
    {
        protected override bool CanTimeout()
        {
            return false;
        }
        
        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The cast throws if the sender is any other view, so this responder only works with
            // the response view created by the gamified builder.
            GamifiedDirectionTaskResponseViewAdapter gamifiedTaskResponseViewAdapter = (GamifiedDirectionTaskResponseViewAdapter) sender;
            var responseTime = gamifiedTaskResponseViewAdapter.ResponseTime;

            var output = (GeneralTaskResponderOutput) base.ConstructOutput(sender);
            output.startTimeEpoch = gamifiedTaskResponseViewAdapter.StimPresentTime;
            output.responseTimeEpoch = responseTime;
            // ResponseTime stays at -1 when no response event followed the reset in DoPresent, so
            // a negative value is recorded as a time-out.
            output.timedOut = responseTime < 0d;
            
            return output;
        }
    }
}
