/*
 * Maps an integer difficulty onto a curve that moves away from or toward a convergence value by a
 * fixed factor every given number of steps, then clamps the result to [Minimum, Maximum].
 * Initialize caches the gap between the base and convergence values, so it must run after the
 * inputs are set and before GetValue.
 */
using System;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;

namespace Algorithm.ValueSource {
    [PropertyChoiceTitle("Exponential")]
    [FieldMirrorDisplay("BaseValue", "BaseValue", "Base Value")]
    [FieldMirrorDisplay("ConvergenceValue", "ConvergenceValue", "Convergence Value")]
    [FieldMirrorDisplay("BaseMajorFactor", "BaseMajorFactor", "Major Factor")]
    [FieldMirrorDisplay("StepsPerMajorFactor", "StepsPerMajorFactor", "Steps Per Major Factor")]
    [FieldMirrorDisplay("Min", "Min", "Minimum")]
    [FieldMirrorDisplay("Max", "Max", "Maximum")]
    public class ExponentialDifficultyTranslation: CommonPropertyGroup, IDifficultyTranslation {
        /// <summary>
        /// BaseValue minus ConvergenceValue, set in Initialize; it stays 0 until then, which makes
        /// GetValue return ConvergenceValue clamped.
        /// </summary>
        double delta;

        [DisplayInputField("BaseValue")]
        public double BaseValue { get; set; }
        [DisplayInputField("ConvergenceValue")]
        public double ConvergenceValue { get; set; }
        [DisplayInputField("BaseMajorFactor")]
        public double BaseMajorFactor { get; set; }
        [DisplayInputField("StepsPerMajorFactor")]
        public double StepsPerMajorFactor { get; set; }
        [DisplayInputField("Min")]
        public double Minimum { get; set; }
        [DisplayInputField("Max")]
        public double Maximum { get; set; }

        [DisplayInputFieldKey("BaseValue")]
        public string BaseValueKey { get; set; }
        [DisplayInputFieldKey("ConvergenceValue")]
        public string ConvergenceValueKey { get; set; }
        [DisplayInputFieldKey("BaseMajorFactor")]
        public string BaseMajorFactorKey { get; set; }
        [DisplayInputFieldKey("StepsPerMajorFactor")]
        public string StepsPerMajorFactorKey { get; set; }
        [DisplayInputFieldKey("Min")]
        public string MinimumKey { get; set; }
        [DisplayInputFieldKey("Max")]
        public string MaximumKey { get; set; }

        void IDifficultyTranslation.Initialize() {
            delta = BaseValue - ConvergenceValue;
        }
        double IDifficultyTranslation.GetValue(int difficulty) {
            // Difficulty is divided as a double because StepsPerMajorFactor is a double. Example:
            // base 10, convergence 0, factor 2 and 10 steps give 20 at difficulty 10, 10 at 0 and
            // 5 at -10.
            return GeneralMath.Clamp(ConvergenceValue + delta * Math.Pow(BaseMajorFactor, difficulty / StepsPerMajorFactor), Minimum, Maximum);
        }
    }
}
