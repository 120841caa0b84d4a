using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

namespace TaskPattern
{
    /// <summary>
    /// Keyboard answers for a response view: while enabled, a key going down fires the event at the
    /// same index in onKeyDownEvents.
    /// </summary>
    public class GeneralTaskResponseKeyboardInput : MonoBehaviour, ITaskResponseViewKeyboardInputConfig
    {
        public bool keysEnabled;
        public List<KeyCode> keys = new List<KeyCode>();
        public List<UnityEvent> onKeyDownEvents = new List<UnityEvent>();

        private void Update()
        {
            if (!keysEnabled || keys == null || onKeyDownEvents == null) { return; }

            for (int i = 0; i < keys.Count && i < onKeyDownEvents.Count; i++)
            {
                if (Input.GetKeyDown(keys[i]))
                {
                    onKeyDownEvents[i]?.Invoke();
                }
            }
        }
    }
}
