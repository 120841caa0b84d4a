using System;
using System.Collections.Generic;
using System.Linq;
using RALNOFEN.DataStructures.Generic;
using RALNOFEN.Parameters;

namespace Algorithm.RandomDeviationAlgorithm
{
    /// <summary>A source of small random deviations (such as a steering angle) drawn one at a time.</summary>
    [PropertyGroupTitle("Random Deviation Algorithm")]
    public interface IRandomDeviationAlgorithm : IPropertyGroup
    {
        double GetDeviation();
    }

    /// <summary>With probability DeviationChance a deviation is drawn; otherwise it is 0.</summary>
    public abstract class RandomDeviationBase : CommonPropertyGroup, IRandomDeviationAlgorithm
    {
        protected readonly Random random = new Random();

        [DisplayInputField("DeviationChance")]
        public double DeviationChance { get; set; }

        public double GetDeviation() => random.NextDouble() < DeviationChance ? Draw() : 0.0;

        protected abstract double Draw();

        /// <summary>A standard normal value (Box-Muller).</summary>
        protected double NextGaussian() =>
            Math.Sqrt(-2.0 * Math.Log(1.0 - random.NextDouble())) * Math.Cos(2.0 * Math.PI * random.NextDouble());
    }

    /// <summary>Deviations spread evenly between -MaxDeviation and MaxDeviation.</summary>
    [PropertyChoiceTitle("Linear")]
    public class LinearRandomDeviation : RandomDeviationBase
    {
        [DisplayInputField("MaxDeviation")]
        public double MaxDeviation { get; set; }

        protected override double Draw() => MaxDeviation * (2.0 * random.NextDouble() - 1.0);
    }

    /// <summary>Normally distributed deviations around 0.</summary>
    [PropertyChoiceTitle("Gaussian")]
    public class GaussianRandomDeviation : RandomDeviationBase
    {
        [DisplayInputField("StandardDeviation")]
        public double StandardDeviation { get; set; }

        protected override double Draw() => StandardDeviation * NextGaussian();
    }

    /// <summary>Normally distributed deviations, cut off at plus or minus MaxDeviation.</summary>
    [PropertyChoiceTitle("Clamped Gaussian")]
    public class ClampedGaussianRandomDeviation : GaussianRandomDeviation
    {
        [DisplayInputField("MaxDeviation")]
        public double MaxDeviation { get; set; }

        protected override double Draw() => Math.Max(-MaxDeviation, Math.Min(MaxDeviation, base.Draw()));
    }

    /// <summary>
    /// Deviations drawn from the listed samples (each SampleCopies times); without Replacement
    /// every copy is used once before the list refills.
    /// </summary>
    [PropertyChoiceTitle("Sampled")]
    public class SampledRandomDeviation : RandomDeviationBase
    {
        private DepletableBag<double> bag;
        private List<double> samples;

        [DisplayInputField("Samples")]
        public string Samples { get; set; }

        [DisplayInputField("Replacement")]
        public bool Replacement { get; set; }

        [DisplayInputField("SampleCopies")]
        public int SampleCopies { get; set; }

        protected override double Draw()
        {
            if (samples == null)
            {
                // double.Parse throws on any entry that is not a number.
                samples = (Samples ?? "").Split(new[] { ',', ' ', '\n', '\r' }, StringSplitOptions.RemoveEmptyEntries)
                    .Select(s => double.Parse(s, System.Globalization.CultureInfo.InvariantCulture))
                    .ToList();
                bag = new DepletableBag<double>(
                    samples.SelectMany(s => Enumerable.Repeat(s, Math.Max(1, SampleCopies))), autoRefill: true, random);
            }

            if (samples.Count == 0)
            {
                return 0.0;
            }

            return Replacement ? samples[random.Next(samples.Count)] : bag.PopNext();
        }
    }
}
