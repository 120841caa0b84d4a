/*
 * Asset mapping color names used in the dataset to Unity colors. GetNamedColor is how the item
 * configurator resolves each trial's stim and response colors.
 */
using UnityEngine;
namespace NewVelveTor
{
	[CreateAssetMenu(fileName = "VelveTor", menuName = "Assessment Assets/NewMuri/VelveTor Stimulus Set", order = 1)]
	public class VelveTorStimulusSet : ScriptableObject
	{
		[System.Serializable]
		public class KeyedColors : KDictionary<string, Color> {}

		public string key;
		[KDictionary.Split(30, 70)]
		public KeyedColors colors;

		public Color GetNamedColor(string name)
		{
			return colors[name];
		}
	}
}
