using System.Collections.Generic;
using UnityEngine;

namespace CoreProvider
{
    /// <summary>
    /// A service a battery stage sets up and hands to the tasks of its context through the
    /// GlobalServiceProvider (the skin manager, under "skin").
    /// </summary>
    public interface ICoreProvider
    {
    }
}

namespace CoreSkin
{
    /// <summary>
    /// Finds skins by key: the SkinAsset at Resources/Skinning/Skins/&lt;key&gt;. Each skin is loaded
    /// once and kept; an unknown key gives null and an error in the log.
    /// </summary>
    public class ISkinProvider
    {
        private const string SkinsPath = "Skinning/Skins/";

        private readonly Dictionary<string, ISkin> loadedSkins = new Dictionary<string, ISkin>();

        public ISkin SkinWithKey(string key)
        {
            if (string.IsNullOrEmpty(key))
                return null;

            if (loadedSkins.TryGetValue(key, out ISkin skin))
                return skin;

            SkinAsset asset = Resources.Load<SkinAsset>(SkinsPath + key);
            if (asset == null)
            {
                Debug.LogError($"Could not find Skin with key: {key}");
                return null;
            }

            loadedSkins[key] = asset;
            return asset;
        }
    }
}
