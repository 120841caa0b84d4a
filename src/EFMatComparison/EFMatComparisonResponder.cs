/*
 * Responder that allows timing out and, once a response arrives, builds an output carrying the
 * response time read from the response view.
 */
using TaskPattern;
using RALNOFEN.Utility;

namespace EFMatComparison
{
    public class EFMatComparisonResponder : GeneralTaskResponder
    {
        protected override bool CanTimeout()
        {
            return true;
        }

        protected override float TimeoutDurationInSeconds()
        {
            // Trials time out after 3 seconds.
            return 3;
        }

        protected override void OnTimeout()
        {
            var view = TaskView;
        }

        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            var EFMatView = sender as EFMatComparisonResponseView;

            var output = ConstructBaseOutput<EFMatComparisonResponderOutput>(sender);
            // This is the Epoch time stamp taken when a button was tapped, not an elapsed
            // duration.
            output.responseTime = EFMatView.GetResponseTime();

            return output;
        }
    }
}
