using System;
using UnityEngine;

namespace RALNOFEN.Audio.Audiometry
{
    /// <summary>
    /// Converts presentation levels (dB SPL) to RMS amplitudes. No measured headphone calibration
    /// ships, so every set uses one nominal reference: an RMS of 1.0 (full scale) is
    /// FullScaleLevel dB SPL; a stream standardized to an RMS of 1/128 plays at about 68 dB SPL.
    /// </summary>
    public static class AudiometricCalibration
    {
        public enum CalibrationSet
        {
            PureTone = 0,
            TonePureTone,
            HughsonWestlakePureTone,
            PowerSpectrum,
            Speech,
            MAX
        }

        /// <summary>dB SPL of a full-scale (RMS 1.0) signal.</summary>
        public static double FullScaleLevel { get; set; } = 110.0;

        /// <summary>Highest level a safety-limited normalization will present.</summary>
        public static double SafetyLimitLevel { get; set; } = 100.0;

        /// <summary>RMS amplitude for a level in dB SPL.</summary>
        public static double LevelToRMS(double levelDB) => Math.Pow(10.0, (levelDB - FullScaleLevel) / 20.0);

        /// <summary>The level actually used: capped at the safety limit when safetyLimit is set.</summary>
        public static double LimitLevel(double levelDB, bool safetyLimit)
        {
            if (safetyLimit && levelDB > SafetyLimitLevel)
            {
                Debug.LogWarning($"Requested level {levelDB} dB exceeds the safety limit; presenting at {SafetyLimitLevel} dB.");
                return SafetyLimitLevel;
            }
            return levelDB;
        }

        /// <summary>
        /// Level offset of a calibration set at a frequency relative to the nominal reference.
        /// Without measured calibration data every set reads the same.
        /// </summary>
        public static double GetLevelOffset(CalibrationSet set, double frequency, Calibration.Source source) => 0.0;
    }
}

namespace RALNOFEN.Audio.Calibration
{
    /// <summary>Where a calibrated level is taken from.</summary>
    public enum Source
    {
        Default = 0,
        Custom,
        Results,
        MAX
    }
}

namespace RALNOFEN.Audio.Audiometry
{
    /// <summary>The audiometric test frequencies.</summary>
    public enum Tone
    {
        Hz125 = 0,
        Hz250,
        Hz500,
        Hz750,
        Hz1000,
        Hz1500,
        Hz2000,
        Hz3000,
        Hz4000,
        Hz6000,
        Hz8000,
        MAX
    }

    public static class ToneExtensions
    {
        private static readonly double[] frequencies = { 125, 250, 500, 750, 1000, 1500, 2000, 3000, 4000, 6000, 8000 };

        /// <summary>The tone's frequency in Hz.</summary>
        public static double GetFrequency(this Tone tone) =>
            tone >= 0 && tone < Tone.MAX ? frequencies[(int)tone] : throw new ArgumentOutOfRangeException(nameof(tone), tone, null);
    }
}
