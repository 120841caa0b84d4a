using System;

namespace RALNOFEN.Mathematics
{
    public static class GeneralMath
    {
        public static int Clamp(int value, int min, int max) => value < min ? min : (value > max ? max : value);
        public static float Clamp(float value, float min, float max) => value < min ? min : (value > max ? max : value);
        public static double Clamp(double value, double min, double max) => value < min ? min : (value > max ? max : value);

        /// <summary>Linear interpolation from a to b; t is not clamped.</summary>
        public static double Lerp(double a, double b, double t) => a + (b - a) * t;
        public static float Lerp(float a, float b, float t) => a + (b - a) * t;

        /// <summary>Hermite interpolation from a to b, with t clamped to 0..1.</summary>
        public static double SmoothStep(double a, double b, double t)
        {
            t = Clamp(t, 0.0, 1.0);
            return a + (b - a) * t * t * (3.0 - 2.0 * t);
        }

        public static float SmoothStep(float a, float b, float t) => (float)SmoothStep((double)a, b, t);

        /// <summary>The smallest power of two at or above the value (1 for values below 1).</summary>
        public static int CeilingToPowerOfTwo(int value)
        {
            int result = 1;
            while (result < value)
            {
                result <<= 1;
            }

            return result;
        }
    }

    /// <summary>A shared random source and the distributions drawn from it.</summary>
    public static class CustomRandom
    {
        private static readonly System.Random random = new System.Random();

        public static int Next() => random.Next();
        public static int Next(int maxValue) => random.Next(maxValue);
        public static int Next(int minValue, int maxValue) => random.Next(minValue, maxValue);
        public static double NextDouble() => random.NextDouble();

        /// <summary>Maps a uniform value in [0, 1) to a Rayleigh-distributed one (sigma 1).</summary>
        public static double RayleighDistribution(double uniformValue) => Math.Sqrt(-2.0 * Math.Log(1.0 - uniformValue));
    }
}

namespace RALNOFEN.Mathematics
{
    public static class CustomMath
    {
        /// <summary>The sampling rate the audio streams use, in samples a second.</summary>
        public const double SamplingRate = 44100.0;

        /// <summary>The number of samples (per channel) that a duration in seconds spans.</summary>
        public static int TimeToSamples(double seconds) => (int)System.Math.Round(seconds * SamplingRate);
    }
}
