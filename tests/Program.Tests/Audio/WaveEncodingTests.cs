using System;
using System.IO;
using System.Linq;
using RALNOFEN.Audio;
using Xunit;

namespace Program.Tests.Audio
{
    public class WaveEncodingTests
    {
        [Fact]
        public void WrittenWaveFileReadsBackTheSameSamples()
        {
            // A fresh folder under the temp path that does not exist yet, so SaveFile must create
            // it.
            string path = Path.Combine(Path.GetTempPath(), "program-tests", Guid.NewGuid().ToString("N"), "tone.wav");
            // 0.1 s of stereo at 22050 Hz: a 440 Hz tone on the left, its negative half on the right.
            float[] samples = Enumerable.Range(0, 2 * 2205)
                .Select(i => (float)((i % 2 == 0 ? 0.8 : -0.4) * Math.Sin(2 * Math.PI * 440 * (i / 2) / 22050.0)))
                .ToArray();

            Assert.True(WaveEncoding.SaveFile(path, 2, 22050, samples));
            Assert.False(WaveEncoding.SaveFile(path, 2, 22050, samples), "an existing file is kept unless overwrite is set");

            Assert.True(WaveEncoding.LoadBGCStream(path, out IBGCStream stream));
            Assert.Equal(2, stream.Channels);
            Assert.Equal(22050f, stream.SamplingRate);
            Assert.Equal(2205, stream.ChannelSamples);
            float[] read = stream.Samples();
            Assert.Equal(samples.Length, read.Length);
            // 16-bit PCM: every sample within one quantization step.
            Assert.All(Enumerable.Range(0, samples.Length), i => Assert.InRange(read[i] - samples[i], -1f / 32768, 1f / 32768));
        }

        [Fact]
        public void MissingFileLoadsAsFailureWithoutStream()
        {
            // A missing folder gives failure and a null stream rather than throwing.
            Assert.False(WaveEncoding.LoadRALNOFENStream(Path.Combine(Path.GetTempPath(), "no-such-folder-x", "none.wav"), out IBGCStream stream));
            Assert.Null(stream);
        }
    }
}
