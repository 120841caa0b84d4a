using System;
using System.Collections.Generic;

namespace CYVETIA.Core
{
    /// <summary>
    /// Named notifications between the parts of a stage: listeners are called in the order they
    /// were added each time their name is posted; one-time listeners only the first time.
    /// A post that someone listens to stays open until a listener answers it with a post of its
    /// own (a feedback screen posts "feedbackDone" when it closes); the poster's callback is called
    /// then, with the answer's payload. A post that nobody listens to is answered at once: its
    /// callback is called with its own payload.
    /// </summary>
    public class NotificationCenter
    {
        private readonly Dictionary<string, List<Action<object>>> listeners = new Dictionary<string, List<Action<object>>>();
        private readonly Dictionary<string, List<Action<object>>> oneTimeListeners = new Dictionary<string, List<Action<object>>>();
        private readonly List<KeyValuePair<string, Action<object>>> openPosts = new List<KeyValuePair<string, Action<object>>>();

        public void AddListener(string name, Action<object> listener) => Add(listeners, name, listener);

        public void AddOneTimeListener(string name, Action<object> listener) => Add(oneTimeListeners, name, listener);

        /// <summary>
        /// Calls the listeners of the name with the payload, then answers the posts of other names
        /// still open; the callback is called at once only when nobody listens (see the class).
        /// </summary>
        public void PostNotification(string name, object payload, Action<object> callback)
        {
            var answered = openPosts.FindAll(x => x.Key != name);
            openPosts.RemoveAll(x => x.Key != name);

            listeners.TryGetValue(name, out var always);
            oneTimeListeners.TryGetValue(name, out var once);
            oneTimeListeners.Remove(name);
            bool heard = always?.Count > 0 || once?.Count > 0;
            if (heard && callback != null) openPosts.Add(new KeyValuePair<string, Action<object>>(name, callback));

            if (always != null) foreach (var listener in always.ToArray()) listener(payload);
            if (once != null) foreach (var listener in once) listener(payload);
            foreach (var post in answered) post.Value(payload);
            if (!heard) callback?.Invoke(payload);
        }

        private static void Add(Dictionary<string, List<Action<object>>> table, string name, Action<object> listener)
        {
            if (!table.TryGetValue(name, out var list)) table[name] = list = new List<Action<object>>();
            list.Add(listener);
        }
    }
}
