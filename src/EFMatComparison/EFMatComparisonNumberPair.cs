/*
 * Parses two numbers written as decimals or simple fractions, keeps both their text and float
 * values in the given order, and records which one is larger. SwapValues reverses the given order
 * but leaves the larger and smaller fields as they were, so the larger side stays known after the
 * display order changes.
 */
using System;
using RALNOFEN.Utility;

namespace EFMatComparison
{
    public class EFMatComparisonNumberPair
    {
        public string LargerNumber { get; private set; }
        public string SmallerNumber { get; private set; }
        public float LargerNumberValue { get; private set; }
        public float SmallerNumberValue { get; private set; }
        public string Number1 { get; private set; }
        public string Number2 { get; private set; }
        public float Number1Value { get; private set; }
        public float Number2Value { get; private set; }

        private Random rand = new Random();

        /// <summary>
        /// Sets only the two numeric values; the text fields and the larger/smaller fields stay at
        /// their defaults.
        /// </summary>
        public EFMatComparisonNumberPair(int num1, int num2)
        {
            Number1Value = num1;
            Number2Value = num2;
        }

        public EFMatComparisonNumberPair(string num1, string num2)
        {
            float val1, val2;

            // Text with a slash is read as numerator/denominator, e.g. "3/4" gives 3f/4 = 0.75;
            // because the division is in float, a zero denominator yields infinity or NaN rather
            // than an exception.
            if (num1.Contains("/"))
            {
                var fraction = num1.Split('/');
                var numerator = int.Parse(fraction[0]);
                var denominator = int.Parse(fraction[1]);
                val1 = (float)numerator / denominator;
            }
            else
            {
                val1 = float.Parse(num1);
            }

            if (num2.Contains("/"))
            {
                var fraction = num2.Split('/');
                var numerator = int.Parse(fraction[0]);
                var denominator = int.Parse(fraction[1]);
                val2 = (float)numerator / denominator;
            }
            else
            {
                val2 = float.Parse(num2);
            }

            // Ties fall to the else branch, so with "1/2" and "0.5" (both 0.5) num2 is recorded as
            // the larger.
            if (val1 > val2)
            {
                this.LargerNumber = num1;
                this.LargerNumberValue = val1;
                this.SmallerNumber = num2;
                this.SmallerNumberValue = val2;
            }
            else
            {
                this.LargerNumber = num2;
                this.LargerNumberValue = val2;
                this.SmallerNumber = num1;
                this.SmallerNumberValue = val1;
            }

            this.Number1 = num1;
            this.Number2 = num2;
            this.Number1Value = val1;
            this.Number2Value = val2;
        }

        /// <summary>
        /// Returns this same instance, so the call can be chained.
        /// </summary>
        public EFMatComparisonNumberPair SwapValues()
        {
            var tempStr = this.Number1;
            var tempStr2 = this.Number2;
            var tempFloat = this.Number1Value;
            var tempFloat2 = this.Number2Value;

            this.Number1 = tempStr2;
            this.Number2 = tempStr;
            this.Number1Value = tempFloat2;
            this.Number2Value = tempFloat;

            return this;
        }
    }
}
