/*
 * Asset with a key, a list of block sprites and the plain block colours. GetSprite wraps the
 * sprite at an index in a new item, and returns null when the list is missing or the index lies
 * outside 0..Count-1.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatCorsi
{
	[CreateAssetMenu(fileName = "EFMatCorsi", menuName = "Assessment Assets/EFMat/EFMat Corsi Stimulus Set", order = 1)]
	public class EFMatCorsiStimulusSet : ScriptableObject
	{
		public string key;
		public List<Sprite> sprites;
		public Color blockColor = Color.blue;
		public Color blockActiveColor = Color.green;

		public IEFMatCorsiStimulusSetItem GetSprite(int index) {
			if (sprites == null) return null;
            if (index >= sprites.Count || index < 0) return null;
			return new EFMatCorsiStimulusSetItemSprite { sprite = sprites[index] };
		}
	}
}
