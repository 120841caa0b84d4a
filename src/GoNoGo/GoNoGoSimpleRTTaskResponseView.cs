/*
 * Response view for the simple reaction-time variant. Presenting it shows only the collectible
 * group and hides the navigation stimuli and the left button, and a click on the main button is
 * passed to the collectible group. When the group reports a response, the appear and response
 * times are stored and any pending response handle is told that a response came in with any
 * direction.
 */
using UnityEngine;
using TaskPattern;

namespace GoNoGo
{
    public class GoNoGoSimpleRTTaskResponseView : GoNoGoTaskResponseView
    {
        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            _elements.CollectibleGroup.gameObject.SetActive(true);
            _elements.CollectibleGroup.ResetNumCollectiblesHandled();
            _elements.CollectibleGroup.Present(_config);

            _elements.NavGroup.HideNavStimuli();
            _elements.leftResponseButton.gameObject.SetActive(false);

            // Cleared on each presentation so that a response stored in an earlier trial is not
            // read as this trial's.
            collectibleResponse = null;
            responseHandle = null;

            return false;
        }

        protected override void AddListeners()
        {
            // Existing handlers are removed first so that repeated calls do not stack duplicate
            // click handlers.
            RemoveListeners();
            _elements.button.onClick.AddListener(() => { OnButtonClicked(); });
            _elements.CollectibleGroup.AddListeners(AddCollectibleResponse);
        }

        protected override void RemoveListeners()
        {
            _elements.button.onClick.RemoveAllListeners();
            _elements.CollectibleGroup.RemoveAllListeners();
        }

        private void AddCollectibleResponse(double appearTime, double responseTime)
        {
            collectibleResponse = new GoNoGoCollectibleResponse()
            {
                AppearTimeEpoch = appearTime,
                ResponseTimeEpoch = responseTime
            };

            // DoPresent sets responseHandle to null. If it is still null when the collectible
            // reports, the times are kept but nothing is notified.
            responseHandle?.Respond(Nav.Direction.Any);            
        }

        private void OnButtonClicked()
        {
            _elements.CollectibleGroup.OnCollectibleClicked();
        }
    }
}
