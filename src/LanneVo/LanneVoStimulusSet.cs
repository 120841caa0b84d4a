/*
 * Asset mapping string keys to arrow sprites, and GetArrow looks a sprite up by key.
 */
using KDictionary;
using UnityEngine;

namespace NewLanneVo
{
	[CreateAssetMenu(fileName = "LanneVo", menuName = "Assessment Assets/MURI/LanneVo Stimulus Set", order = 1)]
	public class LanneVoStimulusSet: ScriptableObject
	{
		public string key;
		[Split(30, 70)] public KeyedArrows arrows;

		public Sprite GetArrow(string key)
		{
			// An empty key is looked up as "na", so the set needs an "na" entry.
			if (key == "")
			{
				key = "na";
			}

			return arrows[key];
		}
		
		[System.Serializable]
		public class KeyedArrows: KDictionary<string, Sprite>
		{
			
		}
	}
	
}
