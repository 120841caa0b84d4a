/*
 * Editable skin asset holding nine tables of styles, one per kind of element, each keyed by
 * string. Each Get method looks its key up in one table and returns the style as IStyle. On a miss
 * it logs an error and returns null instead of throwing, so callers must check for null.
 */
using System;
using KDictionary;
using UnityEngine;

namespace CoreSkin
{
    [CreateAssetMenu(fileName = "Skin", menuName = "Skinning/Skin", order = 1)]
    public class SkinAsset : ScriptableObject, ISkin
    {
        /// <summary>
        /// A non-generic subclass gives the Unity serializer a concrete type to store for each
        /// table.
        /// </summary>
        [Serializable]
        public class KeyedStyles : KDictionary<string, BaseStyle> {}

        /// <summary>
        /// All nine tables are serialized fields filled in the inspector, and each Get method reads
        /// exactly one of them.
        /// </summary>
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles buttonStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles backgroundStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles complexBackgroundStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles hudBarStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles fontStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles feedbackStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles colorStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles imageStyles;
        
        [SerializeField]
        [Split(30f, 70f)]
        private KeyedStyles imageGradientStyles;

        /// <summary>
        /// The out variable is null after a failed TryGetValue, so a logged miss still falls
        /// through to return null.
        /// </summary>
        public IStyle GetBackgroundStyle(string key)
        {
            if (!backgroundStyles.TryGetValue(key, out var backgroundStyle))
            {
                Debug.LogError($"Could not find Background Style with key: {key}");
            }

            return backgroundStyle;
        }

        /// <summary>
        /// Reads complexBackgroundStyles, a table separate from backgroundStyles, so the same key
        /// can map to different styles in each.
        /// </summary>
        public IStyle GetComplexBackgroundStyle(string key)
        {
            if (!complexBackgroundStyles.TryGetValue(key, out var complexBackgroundStyle))
            {
                Debug.LogError($"Could not find Background Style with key: {key}");
            }

            return complexBackgroundStyle;
        }

        public IStyle GetHUDBarStyle(string key)
        {
            if (!hudBarStyles.TryGetValue(key, out var hudBarStyle))
            {
                Debug.LogError($"Could not find HUD Bar Style with key: {key}");
            }

            return hudBarStyle;
        }

        public IStyle GetButtonStyle(string key)
        {
            if (!buttonStyles.TryGetValue(key, out var buttonStyle))
            {
                Debug.LogError($"Could not find Button Style with key: {key}");
            }

            return buttonStyle;
        }

        public IStyle GetFeedbackStyle(string key)
        {
            if (!feedbackStyles.TryGetValue(key, out var feedbackStyle))
            {
                Debug.LogError($"Could not find Feedback Style with key: {key}");
            }

            return feedbackStyle;
        }

        /// <summary>
        /// TextMeshProTextSkinner casts font styles to TextMeshProStyle, and it treats a style of
        /// any other type found here as missing.
        /// </summary>
        public IStyle GetFontStyle(string key)
        {
            if (!fontStyles.TryGetValue(key, out var fontStyle))
            {
                Debug.LogError($"Could not find Font Style with key: {key}");
            }

            return fontStyle;
        }

        public IStyle GetColorStyle(string key)
        {
            if (!colorStyles.TryGetValue(key, out var colorStyle))
            {
                Debug.LogError($"Could not find Color Style with key: {key}");
            }

            return colorStyle;
        }

        /// <summary>
        /// Image and image gradient styles live in separate tables, so a key found by one of these
        /// two methods is not found by the other unless it is added to both.
        /// </summary>
        public IStyle GetImageStyle(string key)
        {
            if (!imageStyles.TryGetValue(key, out var imageStyle))
            {
                Debug.LogError($"Could not find Image Style with key: {key}");
            }

            return imageStyle;
        }

        public IStyle GetImageGradientStyle(string key)
        {
            if (!imageGradientStyles.TryGetValue(key, out var imageGradientStyle))
            {
                Debug.LogError($"Could not find ImageGradient Style with key: {key}");
            }

            return imageGradientStyle;
        }
    }
}
