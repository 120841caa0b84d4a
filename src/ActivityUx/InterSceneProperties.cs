/*
 * Static key-value store shared across the whole process, so values set in one scene can be read
 * after another scene loads. Set adds or overwrites a key under a lock. Get returns default for a
 * missing key and otherwise casts the stored value, so reading a key with the wrong type throws
 * InvalidCastException.
 */
using System;
using System.Collections.Generic;
using JetBrains.Annotations;
using Object = UnityEngine.Object;

namespace ActivityUx
{
    public static class InterSceneProperties
    {
        private static readonly object lockObject = new object();
        private static Dictionary<string, object> variablesDictionary = new Dictionary<string, object>();

        public static Dictionary<string, object> VariablesDictionary
        {
            get { return variablesDictionary; }
        }

        public static Dictionary<string, object> GetAll()
        {
            return variablesDictionary;
        }

        
        public static T Get<T>( string key)
        {
            if (variablesDictionary == null)
            {
                return default;
            }
            
            if (!variablesDictionary.ContainsKey( key))
            {
                return default;
            }
             
            return (T)variablesDictionary[key];
        }

        public static void Set( string key, object value)
        {
            lock ( lockObject)
            {
                if (variablesDictionary == null)
                {
                    variablesDictionary = new Dictionary<string, object>();
                }

                // The indexer replaces an existing value instead of throwing on a duplicate key.
                variablesDictionary[key] = value;
            }
        }
    }
}
