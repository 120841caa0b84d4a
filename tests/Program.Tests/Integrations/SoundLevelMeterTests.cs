using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Integrations.SLM;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Integrations
{
    /// <summary>
    /// The sound level meter client against the stand-in meter that the start points the web
    /// client at (its address and credentials are settings; its sound field a 1 kHz tone at
    /// 94 dB SPL).
    /// </summary>
    [Collection("Unity frame loop")]
    public class SoundLevelMeterTests
    {
        private static void Build()
        {
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "slm-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            StartScene.Build(data);
        }

        [Fact]
        public async Task ConnectsAndReadsTheToneInItsThirdOctaveBand()
        {
            Build();
            var meter = new SoundLevelMeter(StandInMeter.StandInMeterHandler.Address, "admin", "admin", false);

            Assert.True(await meter.Connect("1", CancellationToken.None));
            Assert.Equal(94.0, await meter.GetToneLevelSPL(1000, 1, CancellationToken.None), 2);
            // 1100 Hz is nearer the 1 kHz band than the 1.25 kHz one on a log scale.
            Assert.Equal(94.0, await meter.GetToneLevelSPL(1100, 1, CancellationToken.None), 2);
            Assert.Equal(20.0, await meter.GetToneLevelSPL(250, 1, CancellationToken.None), 2);
            // Above the highest band, the 20 kHz band is read.
            Assert.Equal(20.0, await meter.GetToneLevelSPL(22000, 1, CancellationToken.None), 2);
        }

        [Fact]
        public async Task WrongCredentialsFailToConnect()
        {
            Build();
            var meter = new SoundLevelMeter(StandInMeter.StandInMeterHandler.Address, "admin", "wrong", false);

            Assert.False(await meter.Connect("1", CancellationToken.None));
        }
    }
}
