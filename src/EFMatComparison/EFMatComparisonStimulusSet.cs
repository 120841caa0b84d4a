/*
 * Editor-created asset that holds the sprite lists; each lookup wraps the chosen sprite in an item
 * object, and an index outside a list throws from the list indexer.
 */
using System.Collections.Generic;
using UnityEngine;

namespace EFMatComparison
{
	// Creates the stimulus library through the unity editor
	[CreateAssetMenu(fileName = "EFMatComparison", menuName = "Assessment Assets/EFMat/EFMat Comparison Stimulus Set", order = 1)]
	public class EFMatComparisonStimulusSet : ScriptableObject
	{
		public string key;
		public List<Sprite> largeImages;
		public List<Sprite> smallImages;
		public List<Sprite> shapes;

		public IEFMatComparisonStimulusSetItem GetImage(bool isLarge, int imageIndex)
		{
			// isLarge picks largeImages, otherwise smallImages, so the same index can name
			// different sprites in each list.
			var sheet = (isLarge) ? largeImages : smallImages;

			var info = new EFMatComparisonStimulusSetItemSprite {
				sprite = sheet[imageIndex],
			};

			return info;
		}

		public IEFMatComparisonStimulusSetItem GetShape(int shapeIndex)
		{
			var info = new EFMatComparisonStimulusSetItemSprite {
				sprite = shapes[shapeIndex]
			};

			return info;
		}
	}

	public class EFMatComparisonStimulusSetItemSprite : IEFMatComparisonStimulusSetItem
	{
		public Sprite sprite;
	}
}
