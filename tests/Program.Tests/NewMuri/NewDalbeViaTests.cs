using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewDalbeVia;
using Start;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The NewDalbeVia (arrow flanker) battery from data/StandardBatteries, run through
    /// BatteryManager on the start scene and answered by clicking its two buttons.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewDalbeViaTests
    {
        /// <summary>
        /// A stage's trial list picks file trials by index in its own order, repeats included;
        /// indices that are out of range or not numbers are skipped, and a selector doesn't reorder
        /// a fixed list.
        /// </summary>
        [Fact]
        public void FixedTrialListKeepsItsOrderAndSkipsBadIndices()
        {
            string json = "{ \"trials\": [ { \"TrialN\": 1, \"stim\": \"LLLLL\", \"ans\": 1 }, { \"TrialN\": 2, \"stim\": \"RRRRR\", \"ans\": 2 }, { \"TrialN\": 3, \"stim\": \"LLRLL\", \"ans\": 2 } ] }";
            var loader = (DalbeViaDatasetConfigLoader)new DalbeViaDatasetConfigLoader().Load(null, json);
            var dataset = new DalbeViaDataset();
            dataset.SetAlgorithm(new Algorithm.ItemSelector.InOrderItemSelector { UniqueItemsCount = 3 });
            dataset.CreateTrials(" 2, 0 ,x,9,-1,0", loader);
            dataset.Init();

            var order = new List<int>();
            for (var item = dataset.NextTrial() as DalbeViaDatasetItem; item != null; item = dataset.NextTrial() as DalbeViaDatasetItem)
                order.Add(item.trialN);
            Assert.Equal(new[] { 3, 1, 1 }, order);
        }

        [Fact]
        public void FlankerBatteryScoresTheMiddleArrowAndLogsEachTrial()
        {
            StartScene scene = ShippedBattery.Start("NewDalbeVia");

            // The button the middle arrow points to, except the first trial (answered wrongly) and
            // the fourth (left to time out).
            int trials = 0;
            var stimuli = new List<string>();
            for (int step = 0; step < 400 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                Button choiceA = Ui.ActiveButton("ChoiceA");
                GameObject stimulus = Ui.Active("StimulusText");
                if (choiceA != null && stimulus != null)
                {
                    trials++;
                    string row = stimulus.GetComponent<TMP_Text>().text;
                    stimuli.Add(row);
                    bool left = row[row.Length / 2] == '<';
                    if (trials == 4) { Engine.RunFor(6); continue; }
                    Input.QueueClick((left ^ trials == 1 ? choiceA : Ui.ActiveButton("ChoiceB")).gameObject);
                    continue;
                }
                ShippedBattery.Continue();
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            // Practice (trials 4 and 5 of the file), failed by the wrong first answer, so the remedial
            // block runs them again (its second trial times out), then the assessment (trials 0-3).
            List<JsonObject> trialEntries = ShippedBattery.Entries().Where(x => x["Event"].AsString == "Trial").ToList();
            Assert.Equal(8, trialEntries.Count);
            Assert.Equal(new[] { "<<<<<", "<<><<", "<<<<<", "<<><<", "<<<<<", ">>>>>", ">><>>", "<<><<" }, stimuli);
            Assert.Equal(new[] { 5, 6, 5, 6, 1, 2, 3, 4 }, trialEntries.OrderBy(x => x["ResponseStartTime"].AsNumber).Select(x => x["TrialN"].AsInteger));
            foreach (JsonObject entry in trialEntries)
            {
                bool timedOut = entry["TimedOut"].AsBoolean;
                Assert.Equal(timedOut, entry["Response"].AsInteger == 0);
                Assert.Equal(!timedOut && entry["Response"].AsInteger == entry["CorrectResponse"].AsInteger, entry["IsCorrect"].AsBoolean);
            }
            Assert.Equal(6, trialEntries.Count(x => x["IsCorrect"].AsBoolean));
            Assert.Single(trialEntries, x => x["TimedOut"].AsBoolean);

            // One summary a block in the battery log.
            List<JsonObject> summaries = ShippedBattery.Entries().Where(x => x["Name"].AsString == "NewDalbeVia" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.Equal(8, summaries.Sum(x => x["TotalTrials"].AsInteger));
            Assert.Equal(6, summaries.Sum(x => x["NumCorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NumIncorrect"].AsInteger));
            Assert.Equal(1, summaries.Sum(x => x["NoResponse"].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
