using System.Collections.Generic;
using UnityEngine;

namespace EFMat
{
    /// <summary>
    /// The pictures of a congruency-type task (flanker, rule switch ...): two image sets (A and B,
    /// e.g. left- and right-pointing), two shape sets and two colour sets, found by key.
    /// </summary>
    [CreateAssetMenu(fileName = "EFMatCongruency", menuName = "Assessment Assets/EFMat/EFMat Congruency Stimulus Set", order = 1)]
    public class EFMatCongruencyStimulusSet : ScriptableObject
    {
        public string key;
        public List<Sprite> imagesA;
        public List<Sprite> imagesB;
        public List<Sprite> shapesA;
        public List<Sprite> shapesB;
        public List<Color> colorsA;
        public List<Color> colorsB;

        /// <summary>
        /// The image at index of set A (useA) or B. An index outside the list throws
        /// ArgumentOutOfRangeException.
        /// </summary>
        public IEFMatCongruencyStimulusSetItem GetImage(bool useA, int index = 0)
        {
            var sheet = useA ? imagesA : imagesB;
            return new EFMatCongruencyStimulusSetItemSprite { sprite = sheet[index] };
        }

        public IEFMatCongruencyStimulusSetItem GetShape(bool useA, int index = 0)
        {
            var sheet = useA ? shapesA : shapesB;
            return new EFMatCongruencyStimulusSetItemSprite { sprite = sheet[index] };
        }

        public IEFMatCongruencyStimulusSetItem GetColor(bool useA, int index = 0)
        {
            var sheet = useA ? colorsA : colorsB;
            return new EFMatCongruencyStimulusSetItemColor { color = sheet[index] };
        }
    }

    public interface IEFMatCongruencyStimulusSetItem
    {
    }

    public interface IEFMatCongruencyStimulusSetItemColor : IEFMatCongruencyStimulusSetItem
    {
        Color color { get; }
    }

    /// <summary>Item that wraps a single sprite.</summary>
    public class EFMatCongruencyStimulusSetItemSprite : IEFMatCongruencyStimulusSetItem
    {
        public Sprite sprite;
    }

    /// <summary>Item that wraps a single colour.</summary>
    public class EFMatCongruencyStimulusSetItemColor : IEFMatCongruencyStimulusSetItemColor
    {
        public Color color { get; set; }
    }
}
