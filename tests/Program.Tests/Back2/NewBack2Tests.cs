using System;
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

            // Each block writes its own log: practice and remedial hold items 3 and 4 (Same is
            // right for 3, wrong for 4), the assessment all six; a timeout is right only for the
            // two start items that expect no answer.
            List<List<JsonObject>> blocks = ShippedBattery.Files("Back2").Select(x => x["Data"].AsJsonArray.Select(e => e.AsJsonObject).ToList()).ToList();
            Assert.Equal(new[] { "3:0:True", "3:0:True", "4:0:False", "4:0:False", "1:-1:True", "2:-1:True", "3:0:True", "4:1:True", "5:0:False", "6:0:True" }.OrderBy(x => x),
                blocks.SelectMany(b => b).Select(x => $"{x[Back2ColumnNames.ITEM_ID].AsString}:{x["response"].AsInteger}:{x["isCorrect"].AsBoolean}").OrderBy(x => x));
            Assert.Equal(2, blocks.SelectMany(b => b).Count(x => x["timedOut"].AsBoolean));

            // Each block's summary counts its trials and averages the reaction times of its
            // answered right trials.
            List<JsonObject> summaries = ShippedBattery.Entries("Battery").Where(x => x["Name"].AsString == "Back2")
                .Select(x => x["Data"]["Stats"].AsJsonObject).ToList();
            Assert.Equal(new[] { 2, 2, 6 }, summaries.Select(x => x[Back2ColumnNames.NUM_UNIQUE_TRIALS].AsInteger).OrderBy(x => x));
            Assert.Equal(blocks.Select(b => b.Where(x => x["isCorrect"].AsBoolean && !x["timedOut"].AsBoolean)
                    .Average(x => x["responseTime"].AsNumber - x["responseStartTime"].AsNumber)).Select(x => Math.Round(x, 3)).OrderBy(x => x),
                summaries.Select(x => Math.Round(x[Back2ColumnNames.AVERAGE_RT_CORRECT].AsNumber, 3)).OrderBy(x => x));
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
