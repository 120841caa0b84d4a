using System.Collections.Generic;
using System.Linq;
using LightJson;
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
            bool upPressed = false;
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

                // In the task, the first obstacle is answered up as it comes within 7 units; the
                // others are left alone.
                GameObject runner = Ui.Active("ListenRunner");
                GameObject obstacle = Ui.Active("ObstacleUpDown(Clone)");
                if (!upPressed && runner != null && obstacle != null && obstacle.transform.position.z - runner.transform.position.z < 7)
                {
                    Ui.Key(KeyCode.UpArrow);
                    upPressed = true;
                }
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Equal(new[] { "Down", "Down", "Up" }, panels);
            Assert.Single(ShippedBattery.Files("DirectionUpDownTrial"));
            List<JsonObject> trials = ShippedBattery.Entries("DirectionUpDownTrial").Where(e => e.ContainsKey("Trial")).ToList();
            Assert.Equal(new[] { true, false, false, false }, trials.Select(e => e["IsCorrect"].AsBoolean));
            Assert.Equal(new[] { false, true, true, true }, trials.Select(e => e["TimedOut"].AsBoolean));
        }
    }
}
