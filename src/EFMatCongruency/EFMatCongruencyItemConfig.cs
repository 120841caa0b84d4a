/*
 * Plain per-item settings: a problem type string, an A/B choice with an index each for images,
 * shapes and colors, a target side flag, a delay that defaults to 0 and a duration that defaults
 * to 1.
 */
using RALNOFEN.Utility;
using TaskPattern;
using UnityEngine;

namespace EFMatCongruency
{
    public class EFMatCongruencyItemConfig
    {
        public string problemType;

        public bool useImagesA;
        public int imagesIndex;

        public bool usesShapesA;
        public int shapesIndex;

        public bool useColorsA;
        public int colorsIndex;
        public bool targetLeft;

        public float delay;
        public float duration = 1f;
    }
}
