/*
 * Stacks the two responses and the stimulus as three equal boxes centred vertically in this
 * RectTransform. ApplyLayout orders the elements by their configured rows and reparents them here.
 * It sizes every box to the widest text plus margins, places the boxes top to bottom with per-row
 * gaps, and scales the container. Subclasses can change fonts, ordering, spacing or width through
 * the virtual steps.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace NewMuri
{
    public class SquaredCompressedLayout : MonoBehaviour {
        public SquaredCompressedElements response1;
        public SquaredCompressedElements response2;
        public SquaredCompressedElements stimuls;

        public virtual void ApplyLayout(SquaredCompressedConfig config)
        {

            var rowSpacings = RowSpacings(config);
            float totalRowSpacing = 0f;
            
            for (int i = 0; i < rowSpacings.Length; i++)
                totalRowSpacing += rowSpacings[i];
            
            var elements = Elements(config);
            
            ApplyFonts(elements, config);
            
            MoveItemsToCompressed(elements);
            
            // For example, widest text 300 with boxMargin 80 gives 300 + 160 = 460 for every box.
            var itemWidth = ApplyItemSpacing(elements, config) + config.boxMargin * 2f;
            var itemHeight = config.boxHeight;
            var itemCount = elements.Length;

            var rt = GetComponent<RectTransform>();
            
            var totalHeight = itemCount * itemHeight + totalRowSpacing;
            // With the defaults, three boxes of 200 and gaps 50 + 50 + 0 give totalHeight 700. In
            // a 1000-high rect the first centre is 500 + 350 - 100 = 750, then 500, then 250.
            var initialPosition = rt.rect.height / 2f + totalHeight / 2f - itemHeight / 2f;

            for (int i = 0; i < itemCount; i++)
            {
                var responseRt = elements[i].GetComponent<RectTransform>();
                responseRt.anchoredPosition = new Vector3(0f, initialPosition, 0f);
                responseRt.sizeDelta = new Vector2(itemWidth, itemHeight);
                // rowSpacings[i] is the gap below row i, so the bottom row's 0 adds nothing.
                initialPosition -= itemHeight + rowSpacings[i];
            }
            // Scale applies to the whole container after placement, so the sizes above are in
            // unscaled units.
            transform.localScale = new Vector3(config.Scale, config.Scale, config.Scale);
        }

        protected virtual void ApplyFonts(SquaredCompressedElements[] elements, SquaredCompressedConfig config)
        {
            
        }

        protected virtual SquaredCompressedElements[] Elements(SquaredCompressedConfig config)
        {
            // Indexing by Position puts each element in its row. Two elements with the same
            // Position overwrite each other and leave a null slot, which the later steps
            // dereference.
            var elements = new SquaredCompressedElements[3];
            elements[(int)config.Response1Position] = response1;
            elements[(int)config.Response2Position] = response2;
            elements[(int)config.StimulusPosition] = stimuls;
            return elements;
        }

        protected virtual float[] RowSpacings(SquaredCompressedConfig config)
        {
            return new[]
            {
                config.RowSpacing, //top
                config.RowSpacing2, //middle
                0f, //bottom
            };
        }

        protected virtual void MoveItemsToCompressed(SquaredCompressedElements[] elements)
        {
            // SetParent keeps world position by default, but ApplyLayout then overwrites each
            // anchoredPosition and size.
            for (int i = 0; i < elements.Length; i++)
                elements[i].transform.SetParent(transform);
        }

        protected virtual float ApplyItemSpacing(SquaredCompressedElements[] elements, SquaredCompressedConfig config)
        {
            float maxPreferredWidth = 0f;
            for (int i = 0; i < elements.Length; i++)
            {
                float preferredWidth = 0f;
                // An element without text counts as width 0.
                if (elements[i].text != null)
                {
                    // ItemSpacing is applied as character spacing, and ForceMeshUpdate makes
                    // preferredWidth reflect the new spacing straight away.
                    elements[i].text.characterSpacing = config.ItemSpacing;
                    elements[i].text.ForceMeshUpdate(false);
                    preferredWidth = elements[i].text.preferredWidth;
                }
              
                if (preferredWidth > maxPreferredWidth)
                    maxPreferredWidth = preferredWidth;
            }

            return maxPreferredWidth;
        }
    }
}
