/*
 * These tests build stimulus collections from JSON settings, render their first slot, and check
 * the channels, duration, leading silence and level of the result. Render runs deserialisation,
 * sound construction and the build of slot 0 in that order, and fails the test with the renderer's
 * error report if the slot is not ready. The safety-limit test changes a static flag, then sets it
 * back to true before it ends.
 */
using System;
using System.Linq;
using LightJson.Serialization;
using RALNOFEN.Audio;
using RALNOFEN.Parameters;
using Stimuli;
using Xunit;

namespace Program.Tests.Audio
{
    [Collection("Unity frame loop")]
    public class StimulusLibraryTests
    {
        /// <summary>Renders slot 0 of a stimulus collection read from its JSON settings.</summary>
        private static IBGCStream Render(string json, bool target = true)
        {
            var collection = new StimulusCollection();
            collection.Deserialize(JsonReader.Parse(json).AsJsonObject);
            StimulusCollectionRenderer renderer = collection.ConstructSound();
            // Builds slot 0 only, so SoundReady and GetClip must ask for that same index.
            renderer.SeriesBuildMethod(target, 0);
            Assert.True(renderer.SoundReady(0), renderer.errorReport);
            return renderer.GetClip(0);
        }

        /// <summary>
        /// An RMS of 1 maps to 110 dB, and each factor of 10 takes off 20 dB: an RMS of 0.01 gives
        /// 110 - 40 = 70 dB.
        /// </summary>
        private static double LevelDB(double rms) => 110 + 20 * Math.Log10(rms);

        [Fact]
        public void CalibrationBandRendersTheDurationEarAndLevelItsSettingsAsk()
        {
            IBGCStream stream = Render(@"{""Stimuli"":[{""Type"":""PodCalibrationBand"",
                ""Duration"":0.25,""LowerFrequency"":900,""UpperFrequency"":1100,""PresentationChannel"":1,
                ""TransformCollection"":{""Transforms"":[
                    {""Type"":""LevelRegulatorTransform"",""StimulusLevel"":{""Type"":""FixedStimulusLevel"",""Value"":70}},
                    {""Type"":""PadderTransform"",""PaddingStrategy"":{""Type"":""PadByStrategy"",
                        ""LeadingPaddingDuration"":{""Type"":""FixedPaddingDuration"",""Value"":100},
                        ""TrailingPaddingDuration"":{""Type"":""DisabledPaddingDuration""}}}]}}]}");

            Assert.Equal(2, stream.Channels);
            Assert.Equal(0.35, stream.Duration(), 3);   // 0.25 s band after 100 ms of leading silence
            float[] samples = stream.Samples();
            double left = 0, right = 0;
            // Samples are interleaved left and right, so half their count is the number of frames;
            // starting at frame 4410 skips the 100 ms of padding.
            for (int i = 4410; i < samples.Length / 2; i++)
            {
                // The cast makes each square be taken in double, not float.
                left += samples[2 * i] * (double)samples[2 * i];
                right += samples[2 * i + 1] * (double)samples[2 * i + 1];
            }

            Assert.Equal(0.0, left);                                                  // right ear only
            // The band at 70 dB; its 10 ms onset ramp is not counted by level regulation, so it lowers the measured level a little
            // (by how much depends on how loud the random band happens to be in its first 10 ms).
            Assert.InRange(LevelDB(Math.Sqrt(right / (samples.Length / 2 - 4410))), 69.0, 70.0);
            // Checks the right channel, the one that carries the band, over the leading 4410
            // frames.
            Assert.All(Enumerable.Range(0, 4410), i => Assert.Equal(0f, samples[2 * i + 1]));  // after 100 ms of silence
        }

        [Fact]
        public void LevelRegulationHoldsToTheSafetyLimitUnlessItIsLifted()
        {
            const string json = @"{""Stimuli"":[{""Type"":""PodCalibrationBand"",""Duration"":0.2,""PresentationChannel"":2,
                ""TransformCollection"":{""Transforms"":[
                    {""Type"":""LevelRegulatorTransform"",""StimulusLevel"":{""Type"":""FixedStimulusLevel"",""Value"":120}}]}}]}";
            try
            {
                // The limit is a static shared by every render, so a request for 120 dB comes out
                // at 100 dB while it is on.
                StimulusCollectionRenderer.cachedSafetyLimit = true;
                Assert.Equal(100.0, LevelDB(Render(json).GetChannelRMS().Max()), 1);
                StimulusCollectionRenderer.cachedSafetyLimit = false;
                Assert.Equal(120.0, LevelDB(Render(json).GetChannelRMS().Max()), 1);
            }
            finally
            {
                // Sets the limit back on even after a failed assertion, so later tests render
                // under it.
                StimulusCollectionRenderer.cachedSafetyLimit = true;
            }
        }
    }
}
