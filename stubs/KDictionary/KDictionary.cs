// Stand-in for the KDictionary package: a dictionary Unity can serialize (keys and values kept as two lists), and its inspector layout attribute.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A dictionary a scene or asset holds: its entries are serialized as the parallel lists keys and
/// values, which fill the dictionary the first time an entry is read.
/// </summary>
[Serializable]
public class KDictionary<TKey, TValue> : Dictionary<TKey, TValue>
{
    [SerializeField] private List<TKey> keys = new List<TKey>();
    [SerializeField] private List<TValue> values = new List<TValue>();

    public new TValue this[TKey key]
    {
        get { Sync(); return base[key]; }
        set { Sync(); base[key] = value; }
    }

    public new bool ContainsKey(TKey key)
    {
        Sync();
        return base.ContainsKey(key);
    }

    public new bool TryGetValue(TKey key, out TValue value)
    {
        Sync();
        return base.TryGetValue(key, out value);
    }

    /// <summary>Serialized entries not yet in the dictionary are added; a key without a value is skipped.</summary>
    private void Sync()
    {
        if (keys == null || values == null) return;
        for (int i = 0; i < keys.Count && i < values.Count; i++)
        {
            if (keys[i] != null && !base.ContainsKey(keys[i])) base[keys[i]] = values[i];
        }
    }
}

namespace KDictionary
{
    /// <summary>
    /// Inspector column widths (in percent) of key and value; layout only.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class SplitAttribute : Attribute
    {
        public readonly float KeyWidth;
        public readonly float ValueWidth;

        public SplitAttribute(float keyWidth, float valueWidth)
        {
            KeyWidth = keyWidth;
            ValueWidth = valueWidth;
        }
    }
}
