/*
 * Listens for a configured set of keys each frame and fires the UnityEvent at the same index. A
 * keyString such as "Alpha1, Alpha2" is turned into KeyCodes. AddKeyListener moves listening to a
 * new GameObject that persists across scene loads and turns this instance's own listening off.
 * KeyToString makes key labels by removing the Alpha or Numpad prefix.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using TaskPattern;
using UnityEngine.Events;

namespace JALVOTIA.Core
{
    public class NewGeneralTaskResponseKeyboardInput : MonoBehaviour, ITaskResponseViewKeyboardInputConfig
    {
        public bool enableKeyInput { get; set; }
        public bool keysEnabled;
        public List<KeyCode> keys;
        public string keyString;
        public List<UnityEngine.Events.UnityEvent> onKeyDownEvents;
        public bool keyListenerEnabled = true;

        public readonly string keyListenerObjectName = "GeneralTaskKeyboardListenerObject";
        private readonly List<string> KEY_STRING_EXCLUDES = new List<string>() { "Alpha", "Numpad" };

        public void Update()
        {
            if (this.keysEnabled && this.keyListenerEnabled)
            {
                if(this.keys != null)
                {
                    // onKeyDownEvents is indexed in step with keys, so it needs at least as many
                    // entries.
                    for(int i = 0; i < keys.Count; i++)
                    {
                        if (Input.GetKeyDown(this.keys[i]))
                        {
                            this.onKeyDownEvents[i].Invoke();
                        }
                    }
                }
            }
        }

        public void InitializeKeys()
        {
            // The split is on comma plus space exactly, so "Alpha1,Alpha2" stays a single entry
            // that Enum.Parse then rejects.
            List<string> keyList = keyString?.Split(", ").ToList();
            if (this.keys == null)
            {
                this.keys = new List<KeyCode>();
            }
            else
            {
                this.keys.Clear();
            }
            for(int i = 0; i < keyList.Count; i++)
            {
                if(keyList[i] != "")
                {
                    // Enum.Parse throws on any name that is not a KeyCode member; empty entries
                    // are skipped above.
                    this.keys.Add((KeyCode)System.Enum.Parse(typeof(KeyCode), keyList[i]));
                }
            }
        }

        public void AddKeyListener()
        {
            // Any earlier listener with this name is destroyed first, so only one persistent
            // listener exists.
            Destroy(GameObject.Find(this.keyListenerObjectName));
            GameObject keyboardListenerObj = new GameObject
            {
                name = keyListenerObjectName
            };
            keyboardListenerObj.AddComponent<NewGeneralTaskResponseKeyboardInput>();
            NewGeneralTaskResponseKeyboardInput keyboardScript = keyboardListenerObj.GetComponent<NewGeneralTaskResponseKeyboardInput>();
            keyboardScript.keysEnabled = this.keysEnabled;
            // The lists are assigned by reference, so a later InitializeKeys on this instance
            // clears and refills the listener's keys too.
            keyboardScript.keys = this.keys;
            keyboardScript.keyString = this.keyString;
            keyboardScript.onKeyDownEvents = this.onKeyDownEvents;
            // This instance stops listening, so each key press fires its event once, from the
            // persistent listener.
            keyListenerEnabled = false;
            DontDestroyOnLoad(keyboardListenerObj);
        }

        public string KeyToString(string key)
        {
            foreach(string exclusion in KEY_STRING_EXCLUDES)
            {
                if(key.Contains(exclusion))
                {
                    int exclusionIdx = key.IndexOf(exclusion);
                    // Only the first occurrence of each prefix is removed. For example, "Alpha3"
                    // gives "(3)", and "Space" gives "(Space)".
                    key = exclusionIdx < 0 ? key : key.Remove(exclusionIdx, exclusion.Length);
                }                
            }
            return "(" + key + ")";
        }
    }
}
