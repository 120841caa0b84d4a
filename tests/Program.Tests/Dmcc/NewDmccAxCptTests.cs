using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewDmccAxCpt;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.Dmcc
{
    /// <summary>
    /// The NewDmccAxCpt battery from data/StandardBatteries, run through BatteryManager on the
    /// start scene and answered with the Other and AX buttons and their keys.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewDmccAxCptTests
    {
        [Fact]
        public void AxCptBatteryRunsPracticeRemedialAndAssessmentAndLogsBothAnswers()
        {
            StartScene scene = ShippedBattery.Start("NewDmccAxCpt");

            // Every cue is answered Other and every probe AX, so only AX trials score a correct
            // probe; the second answer is given by the Other key (F), and the sixth is left to
            // time out.
            var answers = new List<int>();
            for (int step = 0; step < 4000 && BatteryManager.IsRunning; step++)
            {
                Engine.Run(3);
                Button other = Ui.ActiveButton("LeftButton");
                if (other != null)
                {
                    bool cue = answers.Count % 2 == 0;
                    switch (answers.Count)
                    {
                        case 1: answers.Add(0); Input.QueueKey(KeyCode.F); break;
                        case 5: answers.Add(-1); Engine.RunFor(2.5); break;
                        default:
                            answers.Add(cue ? 0 : 1);
                            Input.QueueClick(cue ? other.gameObject : Ui.ActiveButton("RightButton").gameObject);
                            break;
                    }
                    Engine.Run(3);
                    continue;
                }
                GameObject next = Engine.GameObjects.FirstOrDefault(x => (x.name == "Continue" || x.name == "continueButton") && x.activeInHierarchy);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> trialEntries = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            // Practice runs trials 0 and 1; the BY probe answered AX fails it, so remedial runs
            // them again, then the assessment runs trials 0 to 3.
            Assert.Equal(8, trialEntries.Count);
            Assert.Equal(new[] { 1, 1, 1, 2, 2, 2, 3, 4 }, trialEntries.Select(x => x["TrialN"].AsInteger).OrderBy(x => x));
            // Each trial logs its cue and probe answers as one pair (the logs' order is the files').
            Assert.Equal(Enumerable.Range(0, answers.Count / 2).Select(i => answers[2 * i] + "/" + answers[2 * i + 1]).OrderBy(x => x),
                trialEntries.Select(x => x["CueResponse"].AsInteger + "/" + x["ProbeResponse"].AsInteger).OrderBy(x => x));
            foreach (JsonObject entry in trialEntries)
            {
                Assert.Equal(entry["CueResponse"].AsInteger == entry["CueCorrectResponse"].AsInteger, entry["IsCueCorrect"].AsBoolean);
                Assert.Equal(entry["ProbeResponse"].AsInteger == entry["ProbeCorrectResponse"].AsInteger, entry["IsProbeCorrect"].AsBoolean);
                Assert.Equal(entry["ProbeResponse"].AsInteger == -1, entry["ProbeTimedOut"].AsBoolean);
            }
            Assert.Single(trialEntries, x => x["ProbeTimedOut"].AsBoolean);

            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == "NewDmccAxCpt" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(8, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(8, summaries.Sum(x => x["CueCorrect"].AsInteger));
            Assert.Equal(trialEntries.Count(x => x["IsProbeCorrect"].AsBoolean), summaries.Sum(x => x["ProbeCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["ProbeNoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
