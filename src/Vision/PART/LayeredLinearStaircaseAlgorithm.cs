using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Vision.PART
{
    /// <summary>
    /// The contour task's staircase over the adapted parameter's levels, level 0 the easiest: a
    /// found contour goes one level harder, a miss one level easier. Each change of direction is a
    /// reversal; the threshold is the mean parameter value at the reversals (the last value when
    /// there were none).
    /// </summary>
    public partial class LayeredLinearStaircaseAlgorithm
    {
        private readonly ContourAdaptiveParameter parameter;
        private readonly int reversalCount;
        private readonly List<double> reversalValues = new List<double>();
        private int level;
        private int lastDirection;
        private bool leftEasiestLevel;

        public LayeredLinearStaircaseAlgorithm(ContourAdaptiveParameter parameter, int reversalCount)
        {
            this.parameter = parameter;
            this.reversalCount = reversalCount;
        }

        public int Level => level;

        public int Reversals => reversalValues.Count;

        public bool IsDone => reversalCount > 0 && reversalValues.Count >= reversalCount;

        /// <summary>
        /// Bumpiness: orientation jitter as a share of 90 degrees, 0 to 1 in tenths. Distance: the
        /// contour's element spacing over the field's, 1 to 3 in quarters. Count: contour elements,
        /// 12 down to 3. None: no adapted value.
        /// </summary>
        public double Value => ValueAt(level);

        private int LevelCount => parameter switch
        {
            ContourAdaptiveParameter.Bumpiness => 11,
            ContourAdaptiveParameter.Distance => 9,
            ContourAdaptiveParameter.Count => 10,
            _ => 1
        };

        private double ValueAt(int at) => parameter switch
        {
            ContourAdaptiveParameter.Bumpiness => at * 0.1d,
            ContourAdaptiveParameter.Distance => 1.0d + at * 0.25d,
            ContourAdaptiveParameter.Count => 12 - at,
            _ => 0.0d
        };

        public void Record(bool found)
        {
            int direction = found ? 1 : -1;
            if (lastDirection != 0 && direction != lastDirection)
            {
                reversalValues.Add(Value);
            }
            lastDirection = direction;
            level = Mathf.Clamp(level + direction, 0, LevelCount - 1);
            leftEasiestLevel |= level > 0;
        }

        /// <summary>VeryLowThresholdValue when the run never left the easiest level.</summary>
        public double Threshold => !leftEasiestLevel ? VeryLowThresholdValue : reversalValues.Count > 0 ? reversalValues.Average() : Value;
    }
}
