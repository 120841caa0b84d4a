/*
 * Fixed palette of 19 opaque colors, set in the constructor because the base Colors setter is
 * protected. Several entries repeat, so there are fewer distinct colors than entries, and code
 * that indexes by position still sees 19 items.
 */
using System.Collections.Generic;

using UnityEngine;

namespace KnowledgeBuilder
{
    public class KBStimulusColors : KBStimulusDataSet
    {
        public KBStimulusColors()
        {
            // Each Color32 converts to Color as it is added to the List<Color>.
            Colors = new List<Color>(){
                new Color32(78, 148, 231, 255),
                new Color32(185, 38, 30, 255),
                new Color32(164, 131, 8, 255),
                new Color32(191, 41, 51, 255),
                new Color32(145, 161, 37, 255),
                new Color32(185, 38, 30, 255),
                new Color32(161, 53, 49, 255),
                new Color32(229, 109, 38, 255),
                new Color32(49, 188, 182, 255),
                new Color32(135, 43, 31, 255),
                new Color32(95, 66, 197, 255),
                new Color32(56, 137, 64, 255),
                new Color32(49, 188, 182, 255),
                new Color32(39, 176, 34, 255),
                new Color32(129, 185, 62, 255),
                new Color32(197, 47, 178, 255),
                new Color32(197, 47, 178, 255),
                new Color32(135, 43, 31, 255),
                new Color32(224, 204, 30, 255)
            };
        }
    }
}
