/*
 * Response block view whose only action on present is to make its container visible, then return
 * false from DoPresent; its config type carries no settings.
 */
using TaskPattern;

namespace EFMatCorsi
{
    public class EFMatCorsiResponseItemView: GeneralTaskView
    {
        /// <summary>
        /// Yields null when Elements is not a response-item elements object.
        /// </summary>
        private EFMatCorsiResponseItemViewElements _elements {
            get {
                return Elements as EFMatCorsiResponseItemViewElements;   
            }
        }
        private EFMatCorsiResponseItemViewConfig _config {
            get {
                return Config as EFMatCorsiResponseItemViewConfig;
            }
        }

        protected override bool DoPresent()
        {
            _elements.container.gameObject.SetActive(true);
            return false;
        }
    }
}
