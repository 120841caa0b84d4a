using UnityEngine.Events;

namespace NewMuri
{
    /// <summary>
    /// A Muri response button: a GeneralResponseButton that also raises clickEvent, without the
    /// button, on each press it takes.
    /// </summary>
    public class MuriButton : GeneralResponseButton
    {
        public UnityEvent clickEvent = new UnityEvent();

        private void Awake()
        {
            clickEventWithRef.AddListener(button => clickEvent.Invoke());
        }
    }
}
