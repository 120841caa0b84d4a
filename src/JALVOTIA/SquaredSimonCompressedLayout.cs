/*
 * Lays out two slots: the response and the stimulus go into a two-slot array chosen by their
 * configured positions. It gives one row gap, then centres each element's items in a row and sets
 * them to the configured box height.
 */
using System.Collections.Generic;
using RALNOFEN.Unity.Layout;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
	public class SquaredSimonCompressedLayout : SquaredCompressedLayout
	{
		
		protected override SquaredCompresedElements[] Elements(SquaredCompressedConfig config)
		{
			var joined = new SquaredCompresedElements[2];

			// Positions after Middle fold onto Middle so the index fits the two slots. If both
			// land in the same slot, the stimulus overwrites the response and the other slot stays
			// null.
			joined[(int)(config.Response1Position > SquaredCompressedConfig.Position.Middle
				? SquaredCompressedConfig.Position.Middle
				: config.Response1Position)] = response1;
			joined[(int)(config.StimulusPosition > SquaredCompressedConfig.Position.Middle
				? SquaredCompressedConfig.Position.Middle
				: config.StimulusPosition)] = stimuls;

			return joined;
		}
		
		protected override float[] RowSpacings(SquaredCompressedConfig config)
		{
			// One value per slot: the configured row gap, then zero.
			return new float[] { config.RowSpacing, 0f};
		}
		
		protected override float ApplyItemSpacing(SquaredCompresedElements[] elements,SquaredCompressedConfig config)
		{
			float maxWidth = 0f;
			for (int i = 0; i < elements.Length; i++)
			{
				// Each element must be SquaredSimonCompressedElements, or item.items throws on the
				// null cast.
				var item = elements[i] as SquaredSimonCompressedElements;
				maxWidth = Mathf.Max(maxWidth, LayoutItems(item.items, config));
				
			}

			return maxWidth;
		}

		private float LayoutItems(List<Transform> items,SquaredCompressedConfig config)
		{

			var rectRoot = GetComponent<RectTransform>();
			var arrowWidth = items[0].GetComponent<RectTransform>().rect.width;
			var itemSpacing = config.ItemSpacing;
			
			var count = items.Count;
			var itemWidth =  ( count * arrowWidth) + ((count  - 1) * config.ItemSpacing);
			var halfWidth = rectRoot.rect.width / 2f;
			// With a root 600 wide, 2 items 150 wide and spacing 30, itemWidth is 330, x starts at
			// 300-165+75=210, and the second centre is 390.
			var x = halfWidth - (itemWidth / 2f) + arrowWidth/ 2f;
			
			for (int i = 0; i < count; i++)
			{

				var item = items[i].GetComponent<RectTransform>();
				item.anchoredPosition = new Vector3(x, 0f, 0f);
				// Keeps each item's width but sets its height to boxHeight.
				item.sizeDelta = new Vector2(item.sizeDelta.x, config.boxHeight);
				x += arrowWidth  + itemSpacing;
			}
			return itemWidth;
		}
	}
}
