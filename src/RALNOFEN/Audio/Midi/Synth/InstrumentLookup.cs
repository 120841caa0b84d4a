/*
 * Builds endless mono note streams for the reserved instruments from a fixed table of
 * additive-synthesis settings. GetNote looks up the instrument, turns the velocity into a level
 * and wraps both in a NoteStream. Each Read computes samples from the absolute sample position, so
 * Reset and Seek only move that position. The stream never ends, so the caller decides how long
 * the note lasts.
 */
using System;
using System.Collections.Generic;

namespace RALNOFEN.Audio.Midi.Synth
{
    /// <summary>
    /// Synthesizes a held note of a reserved instrument: the instrument's harmonics over the note's
    /// fundamental, shaped by its attack, decay and sustain level, at a level set by the velocity.
    /// The note sounds until the player stops reading it.
    /// </summary>
    public static class InstrumentLookup
    {
        /// <summary>
        /// Harmonics are the relative amplitudes of partials 1, 2, 3 and so on; Attack and Decay
        /// are in seconds; Sustain is the level the decay settles toward.
        /// </summary>
        private class Instrument
        {
            public double[] Harmonics;
            public double Attack;
            public double Decay;
            public double Sustain;
        }

        private static readonly Dictionary<ReservedSoundSet, Instrument> instruments = new Dictionary<ReservedSoundSet, Instrument>
        {
            { ReservedSoundSet.Piano, new Instrument { Harmonics = new[] { 1.0, 0.5, 0.3, 0.15, 0.08 }, Attack = 0.005, Decay = 0.8, Sustain = 0.2 } },
            { ReservedSoundSet.Organ, new Instrument { Harmonics = new[] { 1.0, 0.8, 0.0, 0.6, 0.0, 0.0, 0.0, 0.4 }, Attack = 0.02, Decay = 0.05, Sustain = 1.0 } },
            { ReservedSoundSet.Clarinet, new Instrument { Harmonics = new[] { 1.0, 0.0, 0.6, 0.0, 0.4, 0.0, 0.25 }, Attack = 0.04, Decay = 0.1, Sustain = 0.8 } },
            { ReservedSoundSet.Flute, new Instrument { Harmonics = new[] { 1.0, 0.2, 0.05 }, Attack = 0.08, Decay = 0.1, Sustain = 0.9 } },
            { ReservedSoundSet.Strings, new Instrument { Harmonics = new[] { 1.0, 0.7, 0.5, 0.35, 0.25, 0.18 }, Attack = 0.15, Decay = 0.2, Sustain = 0.85 } }
        };

        /// <summary>
        /// The note at the frequency (Hz) and MIDI velocity (0 to 127) on the instrument; null for
        /// an instrument it has no sound for.
        /// </summary>
        public static IBGCStream GetNote(ReservedSoundSet instrument, double frequency, byte velocity)
        {
            if (!instruments.TryGetValue(instrument, out Instrument sound)) return null;
            // Velocity 127 gives level 0.5 and 64 about 0.252, so a note peaks at half of full
            // scale.
            double level = 0.5 * Math.Min((int)velocity, 127) / 127.0;
            return new NoteStream(sound, frequency, level);
        }

        private class NoteStream : BGCStream
        {
            private readonly Instrument sound;
            private readonly double frequency;
            private readonly double level;
            /// <summary>
            /// Sum of the harmonic amplitudes; dividing by it keeps the summed partials within the
            /// level.
            /// </summary>
            private readonly double norm;
            private int position;

            public NoteStream(Instrument sound, double frequency, double level)
            {
                this.sound = sound;
                this.frequency = frequency;
                this.level = level;
                foreach (double harmonic in sound.Harmonics) norm += harmonic;
            }

            public override int Channels => 1;
            public override int TotalSamples => int.MaxValue;
            public override int ChannelSamples => int.MaxValue;
            public override float SamplingRate => AudioMath.DefaultSamplingRate;

            /// <summary>
            /// A linear rise over Attack, then an exponential fall from 1 toward Sustain with time
            /// constant Decay. Piano: 0.0025 s gives 0.5, and 0.8 s after the attack gives 0.2 +
            /// 0.8 / e, about 0.494.
            /// </summary>
            private double Envelope(double t)
            {
                if (t < sound.Attack) return t / sound.Attack;
                t -= sound.Attack;
                return sound.Sustain + (1 - sound.Sustain) * Math.Exp(-t / sound.Decay);
            }

            public override int Read(float[] data, int offset, int count)
            {
                for (int i = 0; i < count; i++, position++)
                {
                    double t = position / (double)SamplingRate;
                    double sample = 0;
                    for (int h = 0; h < sound.Harmonics.Length; h++)
                    {
                        // Harmonics above the Nyquist frequency would fold back: they are left out.
                        if (frequency * (h + 1) >= SamplingRate / 2) break;
                        sample += sound.Harmonics[h] * Math.Sin(2 * Math.PI * frequency * (h + 1) * t);
                    }
                    data[offset + i] = (float)(level * Envelope(t) * sample / norm);
                }
                return count;
            }

            public override void Reset() => position = 0;
            public override void Seek(int position) => this.position = position;
            /// <summary>
            /// Computed from the sustain stage, since a sine of amplitude a has power a squared
            /// over 2; attack, decay and the Nyquist cut are not counted. Flute: power 0.52125,
            /// square root about 0.722, divided by a norm of 1.25.
            /// </summary>
            public override IEnumerable<double> GetChannelRMS()
            {
                double power = 0;
                foreach (double harmonic in sound.Harmonics) power += harmonic * harmonic / 2;
                return new[] { level * sound.Sustain * Math.Sqrt(power) / norm };
            }
        }
    }
}
