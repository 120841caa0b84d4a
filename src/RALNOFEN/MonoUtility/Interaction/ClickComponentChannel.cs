using System;
using UnityEngine.EventSystems;

namespace RALNOFEN.MonoUtility.Interaction
{
    /// <summary>
    /// Passes clicks on its object on as the object's T component: subscribers of Clicked hear
    /// which one was clicked. Subclasses may act first in OnClickPreCallback.
    /// </summary>
    public abstract class ClickComponentChannel<T> : UnityEngine.MonoBehaviour, IPointerClickHandler
    {
        public event Action<T> Clicked;

        public void OnPointerClick(PointerEventData eventData)
        {
            OnClickPreCallback(eventData);
            Clicked?.Invoke(GetComponent<T>());
        }

        protected virtual void OnClickPreCallback(PointerEventData eventData)
        {
        }
    }
}
