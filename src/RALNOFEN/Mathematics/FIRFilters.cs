using System;

namespace RALNOFEN.Mathematics.FIRFilters
{
    /// <summary>
    /// Linear-phase FIR filter coefficients.
    /// </summary>
    public static class FIRButterworth
    {
        /// <summary>
        /// order + 1 taps of a band-pass from low to high (Hz) at the sampling rate: the ideal
        /// band-pass impulse response, delayed by order / 2 samples and Hamming-windowed.
        /// </summary>
        public static double[] BandpassCoefficients(int order, double low, double high, double rate)
        {
            double f1 = low / rate;
            double f2 = high / rate;
            double[] taps = new double[order + 1];
            for (int n = 0; n <= order; n++)
            {
                double t = n - order / 2.0;
                double ideal = 2 * f2 * Sinc(2 * f2 * t) - 2 * f1 * Sinc(2 * f1 * t);
                double window = order == 0 ? 1.0 : 0.54 - 0.46 * Math.Cos(2 * Math.PI * n / order);
                taps[n] = ideal * window;
            }
            return taps;
        }

        private static double Sinc(double x) => x == 0 ? 1.0 : Math.Sin(Math.PI * x) / (Math.PI * x);
    }
}
