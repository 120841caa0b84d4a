/*
 * Defines the callbacks a sequence uses to drive a view: raw events, showing and hiding keyed
 * elements, asking for a response, and yielding until told to continue. Each member has a default
 * body that only logs, so an implementer needs to define just the members it uses.
 * DebugSequenceEventLogger defines all five and logs each call with a prefix.
 */
using UnityEngine;

namespace CoreSequence
{
    public interface ISequenceEventHandler
    {
        
        /// <summary>
        /// Default bodies run only for implementers that do not define the member, and only when
        /// called through the interface; e.Id is read, so a null event throws here.
        /// </summary>
        public void HandleSequenceEvent(ISequenceEvent e)
        {
            Debug.Log($"HandleSequenceEvent is not implemented, called with event id {e.Id}.");
        }
        
        public void ShowElement(string key, object content = null)
        {
            Debug.Log($"ShowElement is not implemented, called with key {key}.");
        }

        public void HideElement(string key)
        {
            Debug.Log($"HideElement is not implemented, called with key {key}.");
        }
        
        public void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            Debug.Log($"OnSequenceResponseNeeded is not implemented, called with key {key}.");
        }
        
        public void OnSequenceYielded(string key, ISequenceContinueHandle continueHandle)
        {
            Debug.Log($"OnSequenceYielded is not implemented, called with key {key}.");
        }
        
    }
    
    public class DebugSequenceEventLogger : ISequenceEventHandler
    {
        public void HandleSequenceEvent(ISequenceEvent e)
        {
            Debug.Log("Sequence HandleSequenceEvent: " + e.Id);
        }

        public void ShowElement(string key, object content = null)
        {
            Debug.Log("Sequence ShowElement: " + key);
        }
        
        public void HideElement(string key)
        {
            Debug.Log("Sequence HideElement: " + key);
        }
        
        public void OnSequenceResponseNeeded<T>(string key, ISequenceResponseHandle<T> responseHandle)
        {
            Debug.Log("Sequence OnSequenceResponseNeeded: " + key);
        }
        
        public void OnSequenceYielded(string key, ISequenceContinueHandle continueHandle)
        {
            Debug.Log("Sequence OnSequenceYielded: " + key);
        }
        
    }
}
