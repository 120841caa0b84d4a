/*
 * Four selectable ways for the simple staircase to size a step from the base step and the current
 * streak length. Each answers one call after a correct streak and one after an error streak, and
 * the two sides use separate settings. They differ in how the streak changes the base: not at all,
 * by a fixed amount per extra item, by a power of a factor, or by a value looked up in a
 * comma-separated list. Each passes its result through Math.Max with zero.
 */
using System;
using System.Collections.Generic;
using RALNOFEN.PropertyEditor;
using RALNOFEN.Parameters;

namespace Algorithm.AdaptiveDifficultyAlgorithm.SimpleStaircase
{
    [PropertyChoiceTitle("No Streak")]
    public sealed class NoStreak : CommonPropertyGroup, IStreakBehavior
    {
        int IStreakBehavior.GetProgressionStepMagnitude(int baseStepMagnitude, int correctStreak)
        {
            // The streak is ignored. A base of 3 gives 3 whatever the streak, and a base of -1
            // gives 0.
            return Math.Max(0, baseStepMagnitude);
        }

        int IStreakBehavior.GetRegressionStepMagnitude(int baseStepMagnitude, int errorStreak)
        {
            return Math.Max(0, baseStepMagnitude);
        }
    }

    [PropertyChoiceTitle("Linear Streak")]
    [IntFieldDisplay("CorrectIncrement", "Correct Increment", 0, 0, int.MaxValue, "")]
    [IntFieldDisplay("IncorrectIncrement", "Incorrect Increment", 0, 0, int.MaxValue, "")]
    [IntFieldDisplay("MaxCorrectIncrement", "Max Correct Increment (0 = none)", 0, 0, int.MaxValue, "")]
    [IntFieldDisplay("MaxIncorrectIncrement", "Max Incorrect Increment (0 = none)", 0, 0, int.MaxValue, "")]
    public sealed class LinearStreak : CommonPropertyGroup, IStreakBehavior
    {
        [DisplayInputField("CorrectIncrement")]
        public int CorrectIncrement { get; set; }

        [DisplayInputField("IncorrectIncrement")]
        public int IncorrectIncrement { get; set; }

        [DisplayInputField("MaxCorrectIncrement")]
        public int MaxCorrectIncrement { get; set; }

        [DisplayInputField("MaxIncorrectIncrement")]
        public int MaxIncorrectIncrement { get; set; }

        int IStreakBehavior.GetProgressionStepMagnitude(int baseStepMagnitude, int correctStreak)
        {
            return GetStepMagnitude(baseStepMagnitude, correctStreak, CorrectIncrement, MaxCorrectIncrement);
        }

        int IStreakBehavior.GetRegressionStepMagnitude(int baseStepMagnitude, int errorStreak)
        {
            return GetStepMagnitude(baseStepMagnitude, errorStreak, IncorrectIncrement, MaxIncorrectIncrement);
        }

        private int GetStepMagnitude(int baseStepMagnitude, int streak, int increment, int maxIncrement)
        {
            // The first item of a streak adds nothing. Base 2, streak 3 and increment 1 give an
            // adjustment of 2 and a step of 4. A streak of 0 makes the adjustment equal to minus
            // the increment.
            var streakAdjustment = (streak - 1) * increment;

            // A cap of 0 means no cap. With a cap of 1, the example above gives a step of 3. The
            // cap only limits an upward adjustment.
            if (maxIncrement > 0)
                streakAdjustment = Math.Min(streakAdjustment, maxIncrement);

            return Math.Max(0, baseStepMagnitude + streakAdjustment);
        }
    }

    [PropertyChoiceTitle("Exponential Streak")]
    [DoubleFieldDisplay("CorrectMultiplier", "Correct Base Multiplier", 2.0, 1.0, double.MaxValue)]
    [DoubleFieldDisplay("IncorrectMultiplier", "Incorrect Base Multiplier", 1.0, 1.0, double.MaxValue)]
    [IntFieldDisplay("MaxCorrectExponent", "Max Correct Exponent (0 = none)", 0, 0, int.MaxValue, "")]
    [IntFieldDisplay("MaxIncorrectExponent", "Max Incorrect Exponent (0 = none)", 0, 0, int.MaxValue, "")]
    public sealed class ExponentialStreak : CommonPropertyGroup, IStreakBehavior
    {
        [DisplayInputField("CorrectMultiplier")]
        public double CorrectMultiplier { get; set; }

        [DisplayInputField("IncorrectMultiplier")]
        public double IncorrectMultiplier { get; set; }

        [DisplayInputField("MaxCorrectExponent")]
        public int MaxCorrectExponent { get; set; }

        [DisplayInputField("MaxIncorrectExponent")]
        public int MaxIncorrectExponent { get; set; }

        int IStreakBehavior.GetProgressionStepMagnitude(int baseStepMagnitude, int correctStreak)
        {
            return GetStepMagnitude(baseStepMagnitude, correctStreak, CorrectMultiplier, MaxCorrectExponent);
        }

        int IStreakBehavior.GetRegressionStepMagnitude(int baseStepMagnitude, int errorStreak)
        {
            return GetStepMagnitude(baseStepMagnitude, errorStreak, IncorrectMultiplier, MaxIncorrectExponent);
        }

        private int GetStepMagnitude(int baseStepMagnitude, int streak, double multiplier, int maxExponent)
        {
            // Counts streak items past the first and never goes below zero, so streaks of 0 and 1
            // both leave the base unchanged.
            var exponent = Math.Max(0, streak - 1);

            // A max exponent of 0 means no cap.
            if (maxExponent > 0)
                exponent = Math.Min(exponent, maxExponent);

            var multiplierPower = Math.Pow(multiplier, exponent);
            // Base 3, multiplier 2 and streak 4 give 3 × 2^3 = 24, or 12 with a max exponent of 2.
            // Math.Round rounds halves to even by default, so 2.5 becomes 2.
            return (int)Math.Max(0.0, Math.Round(baseStepMagnitude * multiplierPower));
        }
    }

    [PropertyChoiceTitle("Custom Streak")]
    [StringFieldDisplay("CorrectValues", "Correct Values (comma-separated)")]
    [StringFieldDisplay("IncorrectValues", "Incorrect Values (comma-separated)")]
    public sealed class CustomStreak : CommonPropertyGroup, IStreakBehavior
    {
        [DisplayInputField("CorrectValues")]
        public string CorrectValues { get; set; }

        [DisplayInputField("IncorrectValues")]
        public string IncorrectValues { get; set; }

        int IStreakBehavior.GetProgressionStepMagnitude(int baseStepMagnitude, int correctStreak)
        {
            return GetStepMagnitude(baseStepMagnitude, correctStreak, CorrectValues);
        }

        int IStreakBehavior.GetRegressionStepMagnitude(int baseStepMagnitude, int errorStreak)
        {
            return GetStepMagnitude(baseStepMagnitude, errorStreak, IncorrectValues);
        }

        /// <summary>
        /// Splits on commas, drops empty pieces, trims each one and keeps only non-negative
        /// integers, so "1, x, -2,,3" gives [1, 3]. A null or blank string gives an empty list.
        /// </summary>
        private List<int> ParseValues(string values)
        {
            var parsedValues = new List<int>();

            if (!string.IsNullOrWhiteSpace(values))
            {
                var splitValues = values.Split(new[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var splitValue in splitValues)
                {
                    if (int.TryParse(splitValue.Trim(), out var parsedValue) && parsedValue >= 0)
                        parsedValues.Add(parsedValue);
                }
            }

            return parsedValues;
        }

        private int GetStepMagnitude(int baseStepMagnitude, int streak, string values)
        {
            // The list is parsed again on every call, so changes to the string apply to the next
            // step.
            var parsedValues = ParseValues(values);
            var streakAdjustment = 0;

            if (streak > 0 && parsedValues.Count > 0)
            {
                // Streak n takes the nth value, and longer streaks reuse the last one. With
                // "0,1,3", streak 1 adds 0, streak 2 adds 1 and streak 5 adds 3. A streak of 0 or
                // an empty list adds nothing.
                streakAdjustment = streak <= parsedValues.Count
                    ? parsedValues[streak - 1]
                    : parsedValues[parsedValues.Count - 1];
            }

            return Math.Max(0, baseStepMagnitude + streakAdjustment);
        }
    }
}
