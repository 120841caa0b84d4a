/*
 * Holds the compressed layout's settings: scale, spacing, box size, the row each response and the
 * stimulus takes, and the font kind. SquaredCompressedLayout reads these when it places the rows.
 */
using UnityEngine;

namespace NewMuri
{
    public class SquaredCompressedConfig {
        public enum Position
        {
            Top,
            Middle,
            Bottom,
            /// <summary>
            /// MAX follows the real rows, so Top, Middle and Bottom are 0, 1 and 2 and index the
            /// layout's three-slot arrays.
            /// </summary>
            MAX,
            // Upper-case names some stage infos use for the same rows.
            TOP = Top,
            MIDDLE = Middle,
            BOTTOM = Bottom
        }

        public enum FontType
        {
            Proportional,
            Monospaced,
            MAX,
            PROPORTIONAL = Proportional,
            MONOSPACE = Monospaced
        }

        public float Scale { get; set; } = 1f;
        public float ItemSpacing { get; set; } = 50f;
        public float RowSpacing { get; set; } = 50f;
        public float RowSpacing2 { get; set; } = 50f;
        public float boxHeight { get; set; } = 200f;
        public float boxMargin { get; set; } = 80f;
        /// <summary>
        /// Defaults to Top, so the defaults give three distinct rows; positions that repeat leave
        /// one layout slot empty.
        /// </summary>
        public Position Response1Position { get; set; }
        public Position Response2Position { get; set; } = Position.Bottom;
        public Position StimulusPosition { get; set; } = Position.Middle;
        public FontType Font { get; set; }

        public SquaredCompressedLayout Layout { get; set; }
    }
}
