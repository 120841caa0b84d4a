/*
 * Builds two calibration signals: a band of random components scaled to a target RMS, and a pure
 * sine tone at a target RMS. Each renderer gives its stimulus access to the renderer's randomizer
 * at construction. Each places its signal on the chosen presentation channel and applies a Hamming
 * onset followed by a constant envelope. Each then tags the stream with a calibration set and
 * frequency. The band's components lie on the frequency grid of a power-of-two buffer covering the
 * stimulus duration.
 */
using RALNOFEN.Analytics;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Audio;
using RALNOFEN.Audio.Calibration;
using System;
using RALNOFEN.Audio.Envelopes;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Synthesis;
using RALNOFEN.Datalogging;
using RALNOFEN.Datalogging.Records;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;

namespace Stimuli.CustomCalibration
{
    public class PodCalibrationBandRenderer : SoundBase
    {


        private PodCalibrationBand Stimulus => stimBase as PodCalibrationBand;


        public PodCalibrationBandRenderer(PodCalibrationBand stimulus) : base(stimulus)
        {
            // The stimulus receives a lambda rather than a value, so it reads this renderer's
            // Randomizer at the time it needs it.
            stimulus.InitializeRandomizers(() => Randomizer);
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            // GetCarriers is an iterator. Its random draws happen only when the composer
            // enumerates it.
            var carriers = GetCarriers(Stimulus.Duration);

            var tone = new SingleFrequencyDomainToneComposer(carriers, Stimulus.Duration);

            // Only the first value of the returned factor sequence is used to scale the tone.
            var normalizationFactor = tone.CalculateNormalizationFactor(Stimulus.TargetRMS).First();

            // A NaN center frequency selects the power-spectrum set, and that NaN is also passed
            // on as the frequency. Any other value selects the Hughson-Westlake pure-tone set at
            // that center.
            var calibrationSet = double.IsNaN(Stimulus.CenterFrequency)
                ? AudiometricCalibration.CalibrationSet.PowerSpectrum
                : AudiometricCalibration.CalibrationSet.HughsonWestlakePureTone;

            var singleChannelTone = tone.SelectiveUpChannel(Stimulus.PresentationChannel);
            var scaledTone = singleChannelTone.Scale(normalizationFactor);
            // The Hamming window shapes the onset over 0.01. After that, the constant envelope
            // holds full amplitude for the rest of the stream.
            var windowedTone = scaledTone.ApplyEnvelope(new EnvelopeConcatenator(CosineEnvelope.HammingWindow(0.01, true), new ConstantEnvelope()));
            var resultStream = windowedTone.OverridePresentationConstraints(calibrationSet, Stimulus.CenterFrequency);
            return resultStream;
        }

        private IEnumerable<ComplexCarrierTone> GetCarriers(double duration)
        {
            // For a 1 s duration: 44100 samples round up to a 65536-sample buffer, giving a bin
            // spacing of about 0.673 Hz.
            var bufferSize = GeneralMath.CeilingToPowerOfTwo((int)Math.Ceiling(duration * 44100));

            var baseFrequency = 44100d / bufferSize;

            // The lower edge is rounded down to a multiple of the bin spacing, so every component
            // sits exactly on a bin.
            var freq = baseFrequency * Math.Floor(Stimulus.LowerFrequency / baseFrequency);


            // The upper bound is inclusive. If the snapped lower edge already exceeds
            // UpperFrequency, no carriers are produced.
            while (freq <= Stimulus.UpperFrequency)
            {
                // Each component uses two random draws: a Rayleigh-distributed amplitude and a
                // uniform phase between 0 and 2π.
                yield return new ComplexCarrierTone(freq, Complex64.FromPolarCoordinates(CustomRandom.RayleighDistribution(Randomizer.NextDouble()), 2 * Math.PI * Randomizer.NextDouble()));

                freq += baseFrequency;
            }
        }
    }

    [PropertyChoiceTitle("Pod Calibration Tone", "PodCalibrationTone")]
    public class PodCalibrationTone : StimulusBase
    {
        public AudioChannel PresentationChannel { get; set; }

        public double TargetRMS { get; set; }

        public double Frequency { get; set; }

        public override SoundBase ConstructSound()
        {
            return new PodCalibrationToneRenderer(this);
        }

        /// <summary>
        /// Returns true unconditionally for this stimulus type.
        /// </summary>
        public override bool HasLevelRegulation()
        {
            return true;
        }
    }

    public class PodCalibrationToneRenderer : SoundBase
    {
        private PodCalibrationTone Stimulus => stimBase as PodCalibrationTone;

        public PodCalibrationToneRenderer(PodCalibrationTone stimulus) : base(stimulus)
        {
            stimulus.InitializeRandomizers(() => Randomizer);
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            // A sine's RMS is its peak divided by √2, so the peak is set to √2 × TargetRMS. For
            // example, TargetRMS 0.5 gives a peak of about 0.707.
            var singleChannelTone = new SineWave(Math.Sqrt(2) * Stimulus.TargetRMS, Stimulus.Frequency).SelectiveUpChannel(Stimulus.PresentationChannel);
          
            var windowedTone = singleChannelTone.ApplyEnvelope(new EnvelopeConcatenator(CosineEnvelope.HammingWindow(0.01, true), new ConstantEnvelope()));
            var resultStream = windowedTone.OverridePresentationConstraints(AudiometricCalibration.CalibrationSet.TonePureTone, Stimulus.Frequency);
            return resultStream;
        }
    }
}
