/*
 * String-keyed store of styles: FetchStyle logs and returns null on a miss, and CacheStyle uses
 * Add, so caching the same key twice throws.
 */
using System.Collections.Generic;
using UnityEngine;

namespace CoreSkin
{
    public class StyleCache
    {
        private Dictionary<string, IStyle> cachedStyles = new Dictionary<string, IStyle>();

        public IStyle FetchStyle(string key)
        {
            IStyle outStyle = null;
            if (!cachedStyles.TryGetValue(key, out outStyle))
            {
                Debug.LogError("Cache miss, returning null");
            }

            return outStyle;

        }


        public void CacheStyle(string key, IStyle style)
        {
            cachedStyles.Add(key, style);
        }
    }

}
