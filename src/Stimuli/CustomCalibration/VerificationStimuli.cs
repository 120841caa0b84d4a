/*
 * Builds verification signals for checking calibration: a pure tone, a fractional-octave noise
 * band around a frequency, or a fixed 2–14 kHz noise band, chosen by StimulusType. The signal is
 * first placed on one channel and tagged with its calibration set. It is then either scaled so its
 * loudest channel has an RMS of √2/2 (pod mode) or wrapped in a NormalizerFilter at StimulusLevel
 * against the calibration source. Finally, a Hamming onset envelope is applied. Noise bands draw
 * an amplitude and phase per component from the renderer's randomizer each time they are
 * enumerated.
 */
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Audio.AmplitudeCompression;
using RALNOFEN.Audio.Audiometry;
using RALNOFEN.Audio.Calibration;
using RALNOFEN.Audio.Envelopes;
using RALNOFEN.Audio.Filters;
using RALNOFEN.Audio.Synthesis;
using RALNOFEN.Mathematics;
using System.Collections.Generic;
using RALNOFEN.Parameters;
using System;
using UnityEngine;


namespace Stimuli.CustomCalibration
{

    public class VerificationRenderer : SoundBase
    {

        private VerificationStimulus Stimulus => stimBase as VerificationStimulus;


        public VerificationRenderer(VerificationStimulus stimulus) : base(stimulus)
        {
            stimulus.InitializeRandomizers(() => Randomizer);
        }

        protected override IBGCStream BuildBuffer(bool target, int index)
        {
            // The frequency is read even for the power-spectrum case, where it is not used.
            var frequency = Stimulus.StimulusFrequency.GetFrequency();

            IBGCStream result;

            switch (Stimulus.StimulusType)
            {
                case AudiometricCalibration.CalibrationSet.TonePureTone:
                    result = new SineWave(new ComplexCarrierTone(frequency)).SelectiveUpChannel(Stimulus.PresentationChannel).OverridePresentationConstraints(AudiometricCalibration.CalibrationSet.TonePureTone, frequency);
                    break;
                case AudiometricCalibration.CalibrationSet.HughsonWestlakePureTone:
                    // Below 8000 Hz the factor is 2^(1/6), giving a one-third-octave band. From
                    // 8000 Hz up it is 2^(1/12), giving a one-sixth-octave band. For example, 1000
                    // Hz gives a factor of about 1.1225 and a band of about 890.9 to 1122.5 Hz.
                    var factor = frequency < 8000 ? Math.Pow(2, ((2d / 3) / 4)) : Math.Pow(2, ((1d / 3) / 4));
                    var lowerFrequency = frequency / factor;
                    var upperFrequency = frequency * factor;
                    // For 30 s: 1323000 samples round up to 2097152, giving a bin spacing of about
                    // 0.021 Hz. The 1000 Hz band therefore holds roughly 11,000 carriers.
                    const double duration = 30;

                    result =
                        new SingleFrequencyDomainToneComposer(GetBandCarriers(duration, lowerFrequency, upperFrequency), duration)
                            .SelectiveUpChannel(Stimulus.PresentationChannel)
                            .OverridePresentationConstraints(AudiometricCalibration.CalibrationSet.HughsonWestlakePureTone, frequency);
                    break;
                case AudiometricCalibration.CalibrationSet.PowerSpectrum:
                    // The broadband case ignores StimulusFrequency and tags the stream with NaN as
                    // its frequency.
                    var leftFrequency = 2000d;
                    var rightFrequency = 14000d;
                    const double duration2 = 30;
                    result =
                        new SingleFrequencyDomainToneComposer(GetBandCarriers(duration2, leftFrequency, rightFrequency), duration2)
                            .SelectiveUpChannel(Stimulus.PresentationChannel)
                            .OverridePresentationConstraints(AudiometricCalibration.CalibrationSet.PowerSpectrum, double.NaN);
                    break;
                default:
                    // An unhandled set is logged and returns null, before any scaling or envelope
                    // is applied.
                    UnityEngine.Debug.LogError($"Unexpected CalibrationSet: {Stimulus.StimulusType}");
                    return null;
            }
            // Pod mode sets the level from the signal's own measured RMS. Otherwise, the level
            // comes from StimulusLevel and CalibrationSource.
            if (Stimulus.UsePod)
            {
                // The maximum is taken across channels, so the loudest channel sets the scale for
                // all of them.
                var maximumRMS = result.GetChannelRMS().Max();
                var scalingFactor = Math.Sqrt(2) / 2 / maximumRMS; //will put the RMS amplitude at 0.707 pod

                result = result.Scale(scalingFactor);
            }
            else
            {
                result = new NormalizerFilter(result, Stimulus.StimulusLevel, Stimulus.CalibrationSource);
            }

            // The envelope is applied after level setting, so it shapes only the onset and does
            // not change the level computed above.
            result = result.ApplyEnvelope(new EnvelopeConcatenator(CosineEnvelope.HammingWindow(0.01, true), new ConstantEnvelope()));
            return result;


              
        }

        /// <summary>
        /// Uses the same bin-grid construction as the pod calibration band, but with explicit edges
        /// instead of stimulus fields.
        /// </summary>
        private IEnumerable<ComplexCarrierTone> GetBandCarriers(double duration, double lowerFrequency, double upperFrequency)
        {
            var bufferSize = GeneralMath.CeilingToPowerOfTwo((int)(Math.Ceiling(duration * 44100)));

            var baseFrequency = 44100d / bufferSize;

            var freq = baseFrequency * Math.Floor(lowerFrequency / baseFrequency);


            while (freq <= upperFrequency)
            {
                yield return new ComplexCarrierTone(freq, Complex64.FromPolarCoordinates(CustomRandom.RayleighDistribution(Randomizer.NextDouble()), 2 * Math.PI * Randomizer.NextDouble()));

                freq += baseFrequency;
            }
        }
    }

    [PropertyChoiceTitle("Verification Stimulus", "Verification")]
    public class VerificationStimulus : StimulusBase
    {

        public bool UsePod { get; set; }

        public double StimulusLevel { get; set; }

        public AudiometricCalibration.CalibrationSet StimulusType { get; set; }

        public Tone StimulusFrequency { get; set; }

        public AudioChannel PresentationChannel { get; set; }

        public Source CalibrationSource { get; set; }

        public override SoundBase ConstructSound()
        {
            return new VerificationRenderer(this);
        }

        public override bool HasLevelRegulation()
        {
            return true;
        }
    }
}
