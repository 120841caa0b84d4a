/*
 * Keeps running statistics of a stream of doubles without storing the values. Append updates the
 * count, mean, sum of squared deviations and extremes in one pass. Serialize and Deserialize carry
 * that exact state through JSON, so accumulation can resume later.
 */
using System;
using LightJson;

namespace RALNOFEN.Mathematics
{
    /// <summary>Running count, mean and variance of appended values (Welford's method).</summary>
    public class StatsAccumulator
    {
        private double mean;
        private double m2;

        public int Count { get; private set; }
        public double Mean => Count > 0 ? mean : 0.0;
        /// <summary>
        /// This is the sample variance, dividing by Count - 1. For 2, 4, 6 the mean ends at 4 and
        /// m2 at 0 + 2 + 6 = 8, giving a variance of 4.
        /// </summary>
        public double Variance => Count > 1 ? m2 / (Count - 1) : 0.0;
        public double StandardDeviation => Math.Sqrt(Variance);
        public double Min { get; private set; } = double.PositiveInfinity;
        public double Max { get; private set; } = double.NegativeInfinity;

        public void Append(double value)
        {
            Count++;
            // delta uses the old mean while the m2 update uses the new one; reordering these lines
            // would corrupt m2.
            double delta = value - mean;
            mean += delta / Count;
            m2 += delta * (value - mean);
            Min = Math.Min(Min, value);
            Max = Math.Max(Max, value);
        }

        public void Clear()
        {
            Count = 0;
            mean = m2 = 0;
            Min = double.PositiveInfinity;
            Max = double.NegativeInfinity;
        }

        /// <summary>
        /// An empty accumulator writes 0 for min and max instead of infinities; Deserialize puts
        /// the infinities back when the count is 0.
        /// </summary>
        public JsonValue Serialize() => new JsonObject
        {
            ["count"] = Count,
            ["mean"] = mean,
            ["m2"] = m2,
            ["min"] = Count > 0 ? Min : 0.0,
            ["max"] = Count > 0 ? Max : 0.0
        };

        /// <summary>Restores a state written by Serialize; missing values read as 0.</summary>
        public void Deserialize(JsonValue json)
        {
            Count = json["count"].AsInteger;
            mean = json["mean"].AsNumber;
            m2 = json["m2"].AsNumber;
            Min = Count > 0 ? json["min"].AsNumber : double.PositiveInfinity;
            Max = Count > 0 ? json["max"].AsNumber : double.NegativeInfinity;
        }
    }
}
