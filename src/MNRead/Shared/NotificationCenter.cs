using System;
using System.Collections.Generic;

namespace CYVETIA.Core
{
    /// <summary>
    /// Named notifications between the parts of a stage: listeners are called in the order they
    /// were added each time their name is posted; one-time listeners only the first time.
    /// </summary>
    public class NotificationCenter
    {
        private readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();
        private readonly Dictionary<string, List<Action<object>>> oneTimeListeners = new Dictionary<string, List<Action<object>>>();

        public void AddListener(string name, Action<object> listener) => Add(listeners, name, listener);

        public void AddOneTimeListener(string name, Action<object> listener) => Add(oneTimeListeners, name, listener);

        /// <summary>
        /// Calls the listeners of the name with the payload, then the callback with it.
        /// </summary>
        public void PostNotification(string name, object payload, Action<object> callback)
        {
            if (listeners.TryGetValue(name, out var always))
            {
                foreach (var listener in always.ToArray()) listener(payload);
            }
            if (oneTimeListeners.TryGetValue(name, out var once))
            {
                oneTimeListeners.Remove(name);
                foreach (var listener in once) listener(payload);
            }
            callback?.Invoke(payload);
        }

        private static void Add(Dictionary<string, List<Action<object>>> table, string name, Action<object> listener)
        {
            if (!table.TryGetValue(name, out var list)) table[name] = list = new List<Action<object>>();
            list.Add(listener);
        }
    }
}
