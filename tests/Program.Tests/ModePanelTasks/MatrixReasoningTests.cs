using System.Collections.Generic;
using System.Linq;
using LightJson;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The MatrixReasoning battery from data/StandardBatteries (practice P1:1, P2:2; assessment
    /// A1:3, A2:5, A3:1, A4:8 in 120 s), run from the start scene: the practice answered right,
    /// then in the assessment A1 right, A2 wrong, A3 passed over and A4 right.
    /// </summary>
    [Collection("Unity frame loop")]
    public class MatrixReasoningTests
    {
        /// <summary>Answer n (1 to 8) is the n-th slot of the two answer rows, Image30 to Image43.</summary>
        private static void Answer(int answer)
        {
            if (answer > 0) Assert.True(Ui.Click("Image" + (3 + (answer - 1) / 4) + (answer - 1) % 4));
            Assert.True(Frames.RunUntil(() => Ui.ActiveButton("nextButton") != null, 2));
            Assert.True(Ui.Click("nextButton"));
        }

        private static void Begin()
        {
            Assert.True(Frames.RunUntil(() => Ui.ActiveButton("continueButton") != null, 10));
            Assert.True(Ui.Click("continueButton"));
        }

        [Fact]
        public void RightWrongAndPassedOverProblemsAreScoredApart()
        {
            ShippedBattery.Start("MatrixReasoning").Settle();
            Ui.Click("continueButton");
            Begin();
            Begin();
            Answer(1);
            Frames.RunSeconds(3);
            Answer(2);
            Frames.RunSeconds(3);
            Begin();
            foreach (int answer in new[] { 3, 1, 0, 8 }) Answer(answer);
            Begin();
            Begin();
            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted);
            Assert.Empty(Frames.Exceptions);

            List<JsonObject> trials = ShippedBattery.Entries("MatrixReasoningTrial").Where(x => x.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { "Practice", "Practice", "Assessment", "Assessment", "Assessment", "Assessment" }, trials.Select(x => x["Stage"].AsString));
            Assert.Equal(new[] { 1, 2, 3, 1, 0, 8 }, trials.Select(x => x["Response"].AsInteger));
            Assert.Equal(new[] { true, true, true, false, false, true }, trials.Select(x => x["Correct"].AsBoolean));
            JsonObject summary = ShippedBattery.Summary("MatrixReasoning");
            Assert.Equal(new[] { 4, 2, 1, 1 }, new[] { "TotalTrials", "Hits", "Misses", "NoResponse" }.Select(x => summary[x].AsInteger));
        }
    }
}
