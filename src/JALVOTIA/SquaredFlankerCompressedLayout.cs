/*
 * Replaces the base item spacing with a centred horizontal row of arrows for each element, and
 * returns the widest row's width.
 */
using System.Collections.Generic;
using RALNOFEN.Unity.Layout;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class SquaredFlankerCompressedLayout : SquaredCompressedLayout
	{
		/// <summary>
		/// Each element is laid out on its own, and the value returned is the widest element's width.
		/// </summary>
		protected override float ApplyItemSpacing(SquaredCompresedElements[] elements,SquaredCompressedConfig config)
		{
			float maxWidth = 0f;
			for (int i = 0; i < elements.Length; i++)
			{
				// Every element must be SquaredFlankerCompressedElements, because any other type
				// becomes null here and item.arrows then throws.
				var item = elements[i] as SquaredFlankerCompressedElements;
				maxWidth = Mathf.Max(maxWidth, LayoutArrows(item.arrows, config));
				
			}

			return maxWidth;
		}

		private float LayoutArrows(List<Transform> arrows,SquaredCompressedConfig config)
		{

			var rectRoot = GetComponent<RectTransform>();
			// The first arrow's width is used for all arrows, so the list needs at least one.
			var arrowWidth = arrows[0].GetComponent<RectTransform>().rect.width;
			var arrowSpacing = config.ItemSpacing;
			
			var count = arrows.Count;
			var itemWidth =  ( count * arrowWidth) + ((count  - 1) * config.ItemSpacing);
			var halfWidth = rectRoot.rect.width / 2f;
			// With a root 800 wide, 3 arrows 100 wide and spacing 20, itemWidth is 340, x starts
			// at 400-170+50=280, and the centres are 280, 400 and 520.
			var x = halfWidth - (itemWidth / 2f) + arrowWidth/ 2f;
			
			for (int i = 0; i < count; i++)
			{
				var arrow = arrows[i].GetComponent<RectTransform>();
				arrow.anchoredPosition = new Vector3(x, 0f, 0f);
				x += arrowWidth + arrowSpacing;
			}
			return itemWidth;
		}
	}
}
