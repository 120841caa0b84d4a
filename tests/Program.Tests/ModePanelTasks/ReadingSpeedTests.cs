using System.Collections.Generic;
using System.Linq;
using LightJson;
using UnityEngine;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The ReadingSpeed battery from data/StandardBatteries (a nine-word story, three chunks),
    /// run through BatteryManager on the start scene and read with the Next button.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ReadingSpeedTests
    {
        [Fact]
        public void ThreeChunksLogThreeTrialsAndTheWordsPerMinute()
        {
            ShippedBattery.Start("ReadingSpeed").Settle();
            Ui.Click("continueButton");
            string text = Ui.Texts().First(x => x.StartsWith("The"));
            Assert.Equal("The old fox", text);
            Assert.Contains("Next", Ui.Texts());
            Assert.Contains("Quit", Ui.Texts());

            // A press within the 250 ms delay after a chunk is shown is ignored.
            Frames.RunSeconds(0.5);
            Ui.Click("nextButton");
            Ui.Click("nextButton");
            Assert.Contains("walked slowly through", Ui.Texts());
            Frames.RunSeconds(0.5);
            Ui.Click("nextButton");
            Assert.Contains("the quiet forest.", Ui.Texts());
            Frames.RunSeconds(0.5);
            Ui.Click("nextButton");
            Ui.Click("continueButton");

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            JsonArray events = ShippedBattery.Files("ReadingSpeedTaskEvents").Single()["Data"].AsJsonArray;
            List<JsonObject> trials = events.Select(x => x.AsJsonObject).Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(new[] { "The old fox", "walked slowly through", "the quiet forest." }, trials.Select(x => x["Words"].AsString));
            Assert.Equal("End", events.Last()["Event"].AsString);

            JsonObject summary = ShippedBattery.Files("Battery").Single()["Data"].AsJsonArray
                .Select(x => x.AsJsonObject).Single(x => x["Name"].AsString == "ReadingSpeed")["Data"].AsJsonObject;
            Assert.Equal(9, summary["WordCount"].AsInteger);
            double minutes = (events.Last()["t"].AsNumber - events.First()["t"].AsNumber) / 60000;
            Assert.Equal(9 / minutes, summary["WordsPerMinute"].AsNumber, 0);
            // Each chunk after the first adds its logged reaction time once.
            List<double> times = trials.Skip(1).Select(x => x["ReactionTime"].AsNumber).ToList();
            Assert.Equal(times.Average(), summary["TrialAverageReactionTime"].AsNumber, 3);
        }
    }
}
