/*
 * Builds the GoNoGo responder output by reading the collectible and navigation responses from the
 * sending view and adding them to the general output fields.
 */
using PolyRules;
using UnityEngine;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoTaskResponder : GeneralTaskResponder
    {
        private GoNoGoTaskResponderConfig _config => Config as GoNoGoTaskResponderConfig;



        /// <summary>
        /// Returning false turns off the timeout check for this responder.
        /// </summary>
        protected override bool CanTimeout()
        {
            return false;
        }

        /// <summary>
        /// Constructs and returns the ITaskResponderOutput.
        /// </summary>
        protected override ITaskResponderOutput ConstructOutput(ITaskView sender)
        {
            // The sending view must implement IGoNoGoResponseSource; any other view makes this
            // cast throw.
            var responseSource = (IGoNoGoResponseSource)sender;

            var output = ConstructBaseOutput<GoNoGoTaskResponderOutput>(sender);
            output.CollectibleResponse = responseSource.GetCollectibleResponse();
            output.NavResponse = responseSource.GetNavResponse();

            return output;
        }
    }
}
