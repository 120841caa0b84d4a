/*
 * Lays out two response texts and a stimulus text as a vertical stack of equal boxes.
 * SquaredCompressedConfig carries the sizes, the spacings and the slot each text takes.
 * ApplyLayout orders the texts by slot and reparents them under this object. It sizes each box to
 * the widest text plus margins, stacks the boxes top to bottom with the row gaps, and finally
 * scales the whole group.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace JALVOTIA
{
    public class SquaredCompresedElements : MonoBehaviour
    {
        public TextMeshProUGUI text;
    }

    public class SquaredCompressedConfig {
        public float Scale                  { get; set; } = 1.0f;
        public float ItemSpacing            { get; set; } = 50;
        public float RowSpacing             { get; set; } = 50;
        public float RowSpacing2            { get; set; } = 50;
        public float boxHeight              { get; set; } = 200;
        public float boxMargin              { get; set; } = 80;

        public Position Response2Position {get;set;} = Position.Bottom;
        /// <summary>
        /// Left at its default this is Top, so with the other defaults the order is response1,
        /// stimulus, response2.
        /// </summary>
        public Position Response1Position {get;set;}
        public Position StimulusPosition {get;set;} = Position.Middle;

        /// <summary>
        /// These values index the three-slot array built in Elements: Top is 0, Middle 1 and Bottom
        /// 2.
        /// </summary>
        public enum Position { Top,  Middle, Bottom, MAX }

        public SquaredCompressedLayout Layout { get; set; }

        public FontType Font {get;set;}

        public enum FontType {Proportional, Monospaced, MAX}


    }

    public class SquaredCompressedLayout : MonoBehaviour
    {
        public SquaredCompresedElements response1;
        public SquaredCompresedElements response2;
        public SquaredCompresedElements stimuls;

        public virtual void ApplyLayout(SquaredCompressedConfig config)
        {

            var rowSpacings = RowSpacings(config);
            float spacingTotal = 0;
            for(int rs = 0; rs < rowSpacings.Length; rs++){
                spacingTotal +=rowSpacings[rs];
            }

            var elements = Elements(config);
            ApplyFonts(elements, config); 
            MoveItemsToCompressed(elements);
            float itemWidth = ApplyItemSpacing(elements, config) + config.boxMargin * 2;
            float itemHeight = config.boxHeight;

            int elementCount = elements.Length;
            RectTransform rectTransform = GetComponent<RectTransform>();
            float totalHeight = elementCount * itemHeight + spacingTotal;
            // The stack is centred on half the rect's height. With boxHeight 200, spacings of 50
            // and 50 and a rect 1000 high, totalHeight is 700 and the box centres fall at 750, 500
            // and 250.
            float y = rectTransform.rect.height / 2 + totalHeight / 2 - itemHeight / 2;
            for(int i = 0; i < elementCount; i++){
                RectTransform rt = elements[i].GetComponent<RectTransform>();
                rt.anchoredPosition = new Vector3(0, y, 0);
                rt.sizeDelta = new Vector2(itemWidth, itemHeight);
                // rowSpacings[i] is the gap below box i; the trailing 0 leaves no gap after the
                // bottom box.
                y -= (itemHeight + rowSpacings[i]);
            }

            transform.localScale = new Vector3(config.Scale, config.Scale, config.Scale);
        }

        protected virtual void ApplyFonts(SquaredCompresedElements[] elements, SquaredCompressedConfig config){
            
        }

        protected virtual SquaredCompresedElements[] Elements(SquaredCompressedConfig config){
            // Each text goes into the slot of its position, so the three positions must all differ
            // or a slot stays null.
            var ordered = new SquaredCompresedElements[3];
            ordered[(int)config.Response1Position] = response1;
            ordered[(int)config.Response2Position] = response2;
            ordered[(int)config.StimulusPosition] = stimuls;
            return ordered;
        }

        protected virtual float[] RowSpacings(SquaredCompressedConfig config){
            return new float[] { config.RowSpacing, config.RowSpacing2, 0 };
        }

        protected virtual void MoveItemsToCompressed(SquaredCompresedElements[] elements)
        {
            for(int i = 0; i < elements.Length; i++){
                elements[i].transform.SetParent(transform);
            }
        }

        protected virtual float ApplyItemSpacing(SquaredCompresedElements[] elements, SquaredCompressedConfig config)
        {
            float maxTextWidth = 0;
            for(int i = 0; i < elements.Length; i++)
            {
                elements[i].text.characterSpacing = config.ItemSpacing;
                // Rebuilding the mesh makes preferredWidth reflect the character spacing just set.
                elements[i].text.ForceMeshUpdate(false, false);
                float w = elements[i].text.preferredWidth;
                if (w > maxTextWidth) maxTextWidth = w;
            }
            return maxTextWidth;
        }
    }
}
