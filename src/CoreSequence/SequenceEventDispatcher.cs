/*
 * Fans each handler call out to every handler in Handlers, so one sequence can drive several views
 * at once; being a handler itself, a dispatcher can also be registered inside another dispatcher.
 */
using System.Collections.Generic;

namespace CoreSequence
{
    public class SequenceEventDispatcher : ISequenceEventHandler
    {
        
        /// <summary>
        /// A set, so a handler added twice is still called once per event; iteration order is not
        /// defined, and adding or removing handlers during a dispatch makes the loop throw.
        /// </summary>
        public readonly HashSet<ISequenceEventHandler> Handlers = new HashSet<ISequenceEventHandler>();
        
        public void HandleSequenceEvent(ISequenceEvent e)
        {
            foreach (var handler in Handlers)
            {
                handler.HandleSequenceEvent(e);
            }
        }
        
        public void ShowElement(string key, object content = null)
        {
            foreach (var handler in Handlers)
            {
                handler.ShowElement(key, content);
            }
        }
        
        public void HideElement(string key)
        {
            foreach (var handler in Handlers)
            {
                handler.HideElement(key);
            }
        }
        
        public void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            foreach (var handler in Handlers)
            {
                handler.OnSequenceResponseNeeded(key, responseHandle);
            }
        }
        
        public void OnSequenceYielded(string key, ISequenceContinueHandle continueHandle)
        {
            foreach (var handler in Handlers)
            {
                handler.OnSequenceYielded(key, continueHandle);
            }
        }
    }
}
