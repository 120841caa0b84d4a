using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using NewBack2;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.Back2
{
    /// <summary>
    /// The NewBack2 battery from data/StandardBatteries, run through BatteryManager on the start
    /// scene and answered with the Same button and the keys.
    /// </summary>
    [Collection("Unity frame loop")]
    public class NewBack2Tests
    {
        [Fact]
        public void Back2BatteryRunsPracticeRemedialAndAssessmentAndLogsEachItem()
        {
            StartScene scene = ShippedBattery.Start("NewBack2");

            // Practice (items 3 and 4) is answered Same twice, so the second is wrong and remedial
            // runs them again; in the assessment the first two items are left to time out, item 3
            // is answered by the Same key (F), item 4 by the Different key (J), the rest by Same.
            int answers = 0;
            for (int step = 0; step < 600 && BatteryManager.IsRunning; step++)
            {
                scene.Settle(2);
                GeneralResponseButton button = Engine.GameObjects
                    .Where(x => x.name == "buttonA" && x.activeInHierarchy)
                    .Select(x => x.GetComponent<GeneralResponseButton>())
                    .FirstOrDefault(x => x != null && x.IsInteractable);
                if (button != null)
                {
                    switch (answers++)
                    {
                        case 4: case 5: Engine.RunFor(3); break;
                        case 6: Input.QueueKey(KeyCode.F); break;
                        case 7: Input.QueueKey(KeyCode.J); break;
                        default: Input.QueueClick(button.gameObject); break;
                    }
                    continue;
                }
                GameObject next = Engine.GameObjects.FirstOrDefault(x => (x.name == "Continue" || x.name == "continueButton") && x.activeInHierarchy);
                if (next != null) Input.QueueClick(next);
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trialEntries = entries.Where(x => x.ContainsKey(Back2ColumnNames.ITEM_ID)).ToList();
            // Each block writes its own log: practice and remedial hold items 3 and 4, the
            // assessment all six; remedial ran because the practice's Same for item 4 was wrong.
            Assert.Equal(new[] { "1", "2", "3", "3", "3", "4", "4", "4", "5", "6" },
                trialEntries.Select(x => x[Back2ColumnNames.ITEM_ID].AsString).OrderBy(x => x));
            var expected = new Dictionary<string, int> { { "1", -1 }, { "2", -1 }, { "3", 0 }, { "4", 1 }, { "5", 1 }, { "6", 0 } };
            Assert.All(trialEntries, x => Assert.Equal(expected[x[Back2ColumnNames.ITEM_ID].AsString], x[Back2ColumnNames.CORRECT_RESPONSE].AsInteger));
            Assert.Equal(2, trialEntries.Count(x => x[Back2ColumnNames.ITEM_SET].AsString == "start"));

            List<JsonObject> summaries = entries.Where(x => x["Name"].AsString == "Back2" && x["Data"].IsJsonObject)
                .Select(x => x["Data"].AsJsonObject).ToList();
            Assert.Equal(3, summaries.Count);
            Assert.All(summaries, x => Assert.Equal(0, x["Stats"][Back2ColumnNames.AVERAGE_RT_CORRECT].AsInteger));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}

namespace Program.Tests.Back2
{
    public class Back2AccumulatorTests
    {
        /// <summary>
        /// The trial count goes into the summary only when it differs from the item count (extra
        /// remedial trials), and the setup may run before every trial.
        /// </summary>
        [Fact]
        public void TrialCountIsStoredOnlyWhenItDiffersFromTheItems()
        {
            var dataset = new Back2Dataset();
            dataset.scenarios.Add(new Back2Scenario());
            dataset.scenarios.Add(new Back2Scenario());

            var same = new Back2Accumulator();
            same.SetTaskConfig(new Back2TaskConfig { dataset = dataset, plannedTrialCount = 2 });
            same.SetTaskConfig(new Back2TaskConfig { dataset = dataset, plannedTrialCount = 2 });
            Assert.False(same.stats.ToJson().ContainsKey(Back2ColumnNames.NUM_TRIALS));

            var more = new Back2Accumulator();
            more.SetTaskConfig(new Back2TaskConfig { dataset = dataset, plannedTrialCount = 3 });
            Assert.Equal(3, more.stats[Back2ColumnNames.NUM_TRIALS].AsInteger);
            Assert.Equal(0, more.stats[Back2ColumnNames.NUM_UNIQUE_TRIALS].AsInteger);
        }
    }
}
