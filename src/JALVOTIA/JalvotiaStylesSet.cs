/*
 * Scriptable asset that groups keyed style assets by kind (button, font, size, image, sliced
 * image, gradient, colour and text) and hands them out by key to the matching observers. Each
 * getter checks ContainsKey first and returns null for an unknown key, and every observer shown
 * treats that null as a reason to skip its apply. JalvotiaStyleObserver reads enableDynamicUpdate
 * each LateUpdate to decide whether observers reapply their styles every frame.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using TMPro;
using UnityEngine;
using KDictionary;
using UnityEngine.UI;

namespace JALVOTIA
{
	[SuppressMessage("ReSharper", "InconsistentNaming")]
	[CreateAssetMenu(fileName = "JalvotiaStyleSet", menuName = "Assessment Assets/JALVOTIA/Style Set", order = 1)]
	public class JalvotiaStylesSet : ScriptableObject
	{
		public string key;
	    [Serializable]
	    public class KeyedButtonStyle : KDictionary<string, JalvotiaButtonStyle> {}
	    [Split(30f, 70f)]
	    public KeyedButtonStyle buttonStyles;

	    [Serializable]
		public class KeyedFontset : KDictionary<string, JalvotiaStyleFontSet> { }
		[Split(30f, 70f)]
		public KeyedFontset fontStyles;

		/// <summary>
		/// Holds JalvotiaStyleSize assets; GetSizeStyle reads it.
		/// </summary>
		[Serializable]
		public class KeyedVector2 : KDictionary<string, JalvotiaStyleSize> { }
		[Split(30f, 70f)]
		public KeyedVector2 sizeStyles;

		[Serializable]
		public class KeyedImage : KDictionary<string, JalvotiaStyledImage> { }
		[Split(30f, 70f)]
		public KeyedImage imageStyles;

		[Serializable]
		public class KeyedSlicedImage : KDictionary<string, JalvotiaSStyledSlicedImage> { }
		[Split(30f, 70f)]
		public KeyedSlicedImage slicedImageStyles;

		[Serializable]
		public class KeyedGradient : KDictionary<string, JalvotiaGradientStyle> { }
		[Split(30f, 70f)]
		public KeyedGradient gradientStyles;

		[Serializable]
		public class KeyedColor : KDictionary<string, JalvotiaColorStyle> { }
		[Split(30f, 70f)]
		public KeyedColor colorStyles;

		[Serializable]
		public class KeyedTextValue : KDictionary<string, JalvotiaTextValue> { }
		[Split(30f, 70f)]
		public KeyedTextValue textValues;

	    /// <summary>
	    /// Turning this off stops the per-frame reapply for every observer using this set;
	    /// OnStyleChanged still applies styles when called.
	    /// </summary>
	    public bool enableDynamicUpdate = true;

	    /// <summary>
	    /// Checking ContainsKey before indexing turns a missing key into null rather than whatever
	    /// the dictionary's indexer does for absent keys. The other getters below follow the same
	    /// pattern.
	    /// </summary>
	    public JalvotiaButtonStyle GetButtonStyle(string key)
	    {
	        if (!buttonStyles.ContainsKey(key))
	        {
	            return null;
	        }
	        return buttonStyles[key];
	    }
		public JalvotiaStyleFontSet GetFontStyle(string key)
		{
			if (!fontStyles.ContainsKey(key))
			{
				return null;
			}
			return fontStyles[key];
		}
		public JalvotiaStyleSize GetSizeStyle(string key)
		{
			if (!sizeStyles.ContainsKey(key))
			{
				return null;
			}
			return sizeStyles[key];
		}

		public JalvotiaStyledImage GetImageStyle(string key)
		{
			if (!imageStyles.ContainsKey(key))
			{
				return null;
			}
			return imageStyles[key];
		}

		public JalvotiaSStyledSlicedImage GetSlicedImageStyle(string key)
		{
			if (!slicedImageStyles.ContainsKey(key))
			{
				return null;
			}
			return slicedImageStyles[key];
		}

		public JalvotiaGradientStyle GetGradientStyle(string key)
		{
			if (!gradientStyles.ContainsKey(key))
			{
				return null;
			}
			return gradientStyles[key];
		}

		public JalvotiaColorStyle GetColorStyle(string key)
		{
			if (!colorStyles.ContainsKey(key))
			{
				return null;
			}
			return colorStyles[key];
		}

		/// <summary>
		/// Text values are looked up the same way and feed JalvotiaTextValueObserver, which
		/// replaces its label's whole string.
		/// </summary>
		public JalvotiaTextValue GetTextValue(string key)
		{
			if (!textValues.ContainsKey(key))
			{
				return null;
			}
			return textValues[key];
		}

	}
}
