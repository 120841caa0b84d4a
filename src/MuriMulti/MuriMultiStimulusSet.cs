/*
 * Editor-created asset that maps string keys to border colors and sprites, which are looked up by
 * key at runtime.
 */
using System;
using UnityEngine;

namespace MuriMulti
{
	[CreateAssetMenu(fileName = "MuriMulti", menuName = "Assessment Assets/MURI/MuriMulti Stimulus Set", order = 1)]
	public class MuriMultiStimulusSet : ScriptableObject
	{
		[Serializable]
		public class KeyedColors : KDictionary<string, Color> { }

		[Serializable]
		public class KeyedImages : KDictionary<string, Sprite> { }

		public string key;
		[KDictionary.Split(30f, 70f)]
		public KeyedColors borderColors;
		[KDictionary.Split(30f, 70f)]
		public KeyedImages images;

		public Color GetBorderColor(string key)
		{
			return borderColors[key];
		}

		public Sprite GetImage(string key)
		{
			// Checks the asset's own key field, not the argument; when that field is empty no
			// image is returned, and unknown argument keys also yield null.
			if (String.IsNullOrEmpty(this.key)) return null;

			if (images.TryGetValue(key, out var result))
				return result;
			return null;
		}

	}
}
