/*
 * Waits for any key press once ListenForAnyKey arms it, then fires the stored callback a single
 * time with 0 and disarms. Calling ListenForAnyKey with false stops the wait.
 */
using CoreTP;
using System;
using UnityEngine;

namespace CoreTutorial
{
    public class CoreTutorialDefaultTapElement : MonoBehaviour, ICoreDefaultTapElement
    {
        private bool _isListening;
        private Action<int> _onKey;

        // ReSharper disable once UnusedParameter.Global - useless argument alert, but this is the interface...
        public void ListenForAnyKey(bool listen, Action<int> onKey)
        {
            _isListening = listen;
            _onKey = onKey;
        }

        private void Update()
        {
            if (!_isListening || !Input.anyKeyDown) return;
            // Clearing state before the invoke lets the callback re-arm through ListenForAnyKey
            // without being undone.
            var callback = _onKey;
            _onKey = null;
            _isListening = false;
            callback?.Invoke(0);
        }
    }
}
