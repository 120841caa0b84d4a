using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace Program.Tests.DirectionRunner
{
    /// <summary>
    /// The DirectionRunnerTutorial battery from data/StandardBatteries: the direction runner with
    /// its tutorial on (RunnerGameTutorial's up/down panels), then the direction runner itself.
    /// </summary>
    [Collection("Unity frame loop")]
    public class DirectionRunnerTutorialTests
    {
        [Fact]
        public void AWrongMoveReplaysItsTutorialPanelAndTheTaskFollowsTheTutorial()
        {
            ShippedBattery.Start("DirectionRunnerTutorial");

            // At each tutorial panel: a click shows its whole text, a second plays its sound, then
            // a key moves the runner: up on the downward sound (wrong), down on it, up on the upward one.
            KeyCode[] tutorialKeys = { KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.UpArrow };
            var panels = new List<string>();
            for (int step = 0; step < 30000 && BatteryManager.IsRunning; step++)
            {
                Engine.Step();
                ShippedBattery.Continue();
                GameObject text = Ui.Active("TutorialText");
                if (text != null && panels.Count < tutorialKeys.Length)
                {
                    panels.Add(text.GetComponent<TMPro.TMP_Text>().text.Contains("goes up") ? "Up" : "Down");
                    Ui.Click(text);
                    Ui.Click(text);
                    Engine.RunFor(0.5);
                    Ui.Key(tutorialKeys[panels.Count - 1]);
                }
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(new[] { "Down", "Down", "Up" }, panels);
            // The task itself ran after the tutorial: its trial log.
            Assert.Single(ShippedBattery.Files("DirectionUpDownTrial"));
        }
    }
}
