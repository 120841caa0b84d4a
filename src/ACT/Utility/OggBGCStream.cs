/*
 * Decodes an Ogg Vorbis stream with NVorbis and serves interleaved float samples through the
 * BGCStream Read, ReadNextSample and Seek members. Decoded samples land in a buffer of about half
 * a second, and both read paths drain it and refill it from the reader as needed. position counts
 * interleaved samples across all channels, while Seek takes a per-channel frame index. When no
 * channel RMS is given, the constructor decodes the whole stream once to measure it, then rewinds.
 * If the stream is null or decoding fails, vorbisReader stays null and the properties fall back to
 * defaults.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using RALNOFEN.Audio;
using RALNOFEN.Mathematics;
using NVorbis;
using UnityEngine;

// ReSharper disable once CheckNamespace
namespace ACT.Utility
{
    internal class OggBGCStream : BGCStream
    {
        private readonly VorbisReader vorbisReader;

        /// <summary>
        /// Counts interleaved samples handed out so far, all channels included, and is compared
        /// against TotalSamples.
        /// </summary>
        private int position;

        private readonly float[] buffer;

        /// <summary>
        /// Index in buffer of the next sample not yet handed out; bufferAvailable counts the
        /// samples from there onward.
        /// </summary>
        private int bufferPosition;

        private int bufferAvailable;

        readonly double[] channelRMS;

        /// <summary>
        /// Built lazily by GetPresentationConstraints and reused after that.
        /// </summary>
        IEnumerable<PresentationConstraints> presentationConstraints;

        /// <summary>
        /// Without a reader these properties report 1 channel, 0 samples and 44100 Hz.
        /// </summary>
        public override int Channels => vorbisReader?.Channels ?? 1;

        /// <summary>
        /// Counts interleaved values, e.g. 1000 frames in stereo give 2000.
        /// </summary>
        public override int TotalSamples => Channels * ChannelSamples;

        public override int ChannelSamples => (int)(vorbisReader?.TotalSamples ?? 0L);

        public override float SamplingRate => vorbisReader?.SampleRate ?? 44100f;

        public OggBGCStream(Stream stream, bool closeOnDispose = true) : this(stream, null, closeOnDispose)
        {
        }

        public OggBGCStream(Stream stream, double[] channelRMS, bool closeOnDispose = true)
        {
            if (stream == null)
            {
                Debug.LogError("Stream is null!");
                return;
            }

            try
            {
                vorbisReader = new VorbisReader(stream, closeOnDispose);

                var channels    = Channels;
                // Half a second of interleaved samples, rounded up to whole frames; e.g. 3
                // channels at 11025 Hz give 16537, which has remainder 1, so it grows to 16539.
                var bufferSize  = channels * vorbisReader.SampleRate / 2;
                var bufferExtra = bufferSize % channels;
                if (bufferExtra != 0)
                    bufferSize += channels - bufferExtra;
                var totalBufferSize = TotalSamples;
                // A stream shorter than the buffer gets a buffer of only its total length.
                var allocBufferSize = bufferSize < totalBufferSize ? bufferSize : totalBufferSize;
                buffer = new float[allocBufferSize];

                // Accumulates the squared samples for each channel over the full decode; buffer[i
                // + j] is channel j of the frame starting at i.
                if (channelRMS == null)
                {
                    StatsAccumulator[] stats = new StatsAccumulator[channels];
                    for (var i = 0; i < channels; i++)
                    {
                        stats[i] = new StatsAccumulator();
                    }

                    int samplesRead;
                    while ((samplesRead = vorbisReader.ReadSamples(buffer, 0, buffer.Length)) > 0)
                    {
                        for (var i = 0; i < samplesRead;)
                        {
                            for (var j = 0; j < channels; j++)
                            {
                                var sample = buffer[i + j];
                                stats[j].Append(sample * sample);
                            }

                            i += channels;
                        }
                    }

                    // Rewinds so playback begins at the start after the analysis pass.
                    vorbisReader.SeekTo(0, SeekOrigin.Begin);
                    // Each channel's RMS is the square root of the mean of its squared samples.
                    channelRMS = stats.Select(x => Math.Sqrt(x.Mean)).ToArray();
                }

                this.channelRMS = channelRMS;
            }
            catch (Exception e)
            {
                // After any failure the reader is null and channelRMS is never set, so
                // GetChannelRMS returns null and Read returns 0.
                Debug.LogError($"Failed to decode vorbis stream: {e}");
                vorbisReader = null;
            }
        }

        public override IEnumerable<double> GetChannelRMS()
        {
            return channelRMS;
        }

        public override IEnumerable<PresentationConstraints> GetPresentationConstraints()
        {
            // Supplies one null constraint per channel, stored as an array on first use.
            return presentationConstraints ?? (presentationConstraints = Enumerable.Repeat<PresentationConstraints>(null, Channels).ToArray());
        }

        public bool HasMoreSamples()
        {
            return position < TotalSamples;
        }

        /// <summary>
        /// Copies up to count samples into data starting at offset and returns how many were
        /// copied, which is fewer only at the end of the stream.
        /// </summary>
        public override int Read(float[] data, int offset, int count)
        {
            if (vorbisReader == null || position >= TotalSamples)
                return 0;

            int readTotal = 0;

            while (count > 0)
            {
                // Serves the request straight from the buffer when more than count samples remain.
                // When exactly count remain, the next branch drains them and the buffer is
                // refilled before the loop ends.
                if (bufferAvailable > count)
                {
                    Array.Copy(buffer, bufferPosition, data, offset, count);
                    bufferPosition   += count;
                    bufferAvailable  -= count;
                    position         += count;
                    readTotal        += count;
                    return readTotal;
                }

                if (bufferAvailable > 0)
                {
                    Array.Copy(buffer, bufferPosition, data, offset, bufferAvailable);
                    offset          += bufferAvailable;
                    count           -= bufferAvailable;
                    readTotal       += bufferAvailable;
                    position        += bufferAvailable;
                    bufferAvailable =  0;
                }

                // A refill of zero samples means the decoder has reached the end.
                bufferAvailable = vorbisReader.ReadSamples(buffer, 0, buffer.Length);
                bufferPosition  = 0;
                if (bufferAvailable == 0)
                    break;
            }

            return readTotal;
        }

        /// <summary>
        /// Returns the next interleaved sample, or 0 at the end; when the buffer is empty it
        /// refills it and recurses once.
        /// </summary>
        public float ReadNextSample()
        {
            if (position == TotalSamples)
                return 0;
            if (bufferAvailable > 0)
            {
                bufferAvailable--;
                position++;
                return buffer[bufferPosition++];
            }

            bufferAvailable = vorbisReader.ReadSamples(buffer, 0, buffer.Length);
            bufferPosition  = 0;
            if (bufferAvailable > 0)
                return ReadNextSample();
            return 0;
        }

        public override void Reset()
        {
            Seek(0);
        }

        public override void Seek(int newPosition)
        {
            if (vorbisReader == null)
                return;

            // delta is in interleaved samples. If the target lies ahead inside the buffered data,
            // the buffer just skips forward without seeking the decoder; e.g. in stereo at
            // position 100 with 500 buffered, Seek(200) gives delta 300.
            int delta = newPosition * Channels - position;
            if (delta >= 0 && delta < bufferAvailable)
            {
                bufferPosition  += delta;
                bufferAvailable -= delta;
                position        += delta;
                return;
            }

            // Otherwise the buffer is discarded and the reader is positioned at the requested
            // frame.
            position        = newPosition * Channels;
            bufferAvailable = 0;
            bufferPosition  = 0;
            vorbisReader.SeekTo(newPosition, SeekOrigin.Begin);
        }

        public override void Dispose()
        {
            vorbisReader?.Dispose();
        }
    }
}
