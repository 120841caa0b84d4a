/*
 * Subclass of the visual stimulus click channel whose pre-click callback does nothing.
 */
using UnityEngine.EventSystems;

namespace GaborFunctions
{
    public class LoggingStimulusClickEvent : VisualStimulusClickEvent
    {
        protected override void OnClickPreCallback(PointerEventData eventData)
        {
        }
    }
}
