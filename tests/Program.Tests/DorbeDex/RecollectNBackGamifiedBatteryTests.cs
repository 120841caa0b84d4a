/*
 * Plays the RecollectNBackGamified battery with seed 7 in 0.05-second steps, clicking any active
 * continue or ok button and, once a runner exists, deciding each gem as it comes near. Each
 * decision records the response type the log should hold, so the trial log and the block summary
 * can be checked against the same choices.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DorbeDex.Garrerix;
using DorbeDex.Garrerix.NBack;
using Lameback;
using LightJson;
using Start;
using UnityEngine;
using Xunit;

namespace Program.Tests.DorbeDex
{
    /// <summary>
    /// The RecollectNBackGamified battery from data/StandardBatteries, run through BatteryManager on
    /// the start scene: the CoreNBack blocks are played in the Garrerix n-back game, where a click
    /// makes the runner jump into the gem ahead.
    /// </summary>
    [Collection("Unity frame loop")]
    public class RecollectNBackGamifiedBatteryTests
    {
        private static void ClickIfActive(string name)
        {
            GameObject target = Engine.GameObjects.FirstOrDefault(x => x.name == name && x.activeInHierarchy);
            if (target != null) Input.QueueClick(target);
        }

        [Fact]
        public void GemRunLogsCaughtTargetCaughtLureAndPassedTarget()
        {
            StartScene scene = ShippedBattery.Start("RecollectNBackGamified", seed: 7);

            // Jump into the first target and the first lure, let the second target pass, and leave
            // every other gem.
            var decided = new HashSet<NBackObjControl>();
            var expected = new List<string>();
            bool caughtTarget = false, caughtLure = false, passedTarget = false;
            for (int step = 0; step < 4000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.05);
                ClickIfActive("continueButton");
                ClickIfActive("okButton");
                // Gems are judged by their distance from the runner, so nothing is decided before
                // a Player exists.
                if (Player.instance == null) continue;
                // Slots are taken left to right by x, so the decisions, and the expected list,
                // follow the order the runner reaches them.
                foreach (NBackObjControl slot in Object.FindObjectsOfType<NBackObjControl>().OrderBy(x => x.transform.position.x))
                {
                    // Each slot is decided once, and only when its GemSet flag is on.
                    if (decided.Contains(slot) || (slot.state & NBackObjectState.GemSet) == 0) continue;
                    // Only slots more than 3 units ahead of the runner are skipped; they wait for
                    // a later step.
                    if (slot.transform.position.x - Player.instance.transform.position.x > 3f) continue;
                    decided.Add(slot);
                    bool jump = false;
                    // For gems Target, Lure, Target, Target this gives jump, jump, pass, pass, so
                    // TruePositive, FalsePositive, FalseNegative, FalseNegative; any lure after
                    // the first is left.
                    if (slot.stimulusType == StimulusType.Target && !caughtTarget) caughtTarget = jump = true;
                    else if (slot.stimulusType == StimulusType.Target && !passedTarget) passedTarget = true;
                    else if (slot.stimulusType == StimulusType.Lure && !caughtLure) caughtLure = jump = true;
                    expected.Add(slot.stimulusType == StimulusType.Target ? (jump ? "TruePositive" : "FalseNegative") : (jump ? "FalsePositive" : "TrueNegative"));
                    // A click on the runner itself queues the jump into the gem ahead.
                    if (jump) Input.QueueClick(Player.instance.gameObject);
                }
            }

            Assert.False(BatteryManager.IsRunning);
            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            Assert.Empty(Engine.Exceptions);
            Assert.True(caughtTarget && caughtLure && passedTarget);

            List<JsonObject> entries = ShippedBattery.Entries();
            List<JsonObject> trials = entries.Where(x => x["Event"] == "Trial").ToList();
            Assert.Equal(12, trials.Count);
            // Relies on the log writing trials in the order the gems were decided.
            Assert.Equal(expected, trials.Select(x => x["ResponseType"].AsString));
            Assert.Equal(trials.Select(x => x["TrialType"].AsString), trials.Select(x => x["StimulusType"].AsString));

            // The caught lure is the one false alarm; the ending level is the second block's.
            JsonObject summary = entries.Single(x => x["Name"] == "CoreNBack")["Data"].AsJsonObject;
            Assert.Equal(1, summary["Hits"].AsInteger);
            Assert.Equal(1, summary["FalseAlarms"].AsInteger);
            // Every target but the caught one counts as a miss, the passed one included.
            Assert.Equal(trials.Count(x => x["TrialType"] == "Target") - 1, summary["Misses"].AsInteger);
            Assert.Equal(2, summary["EndingDifficulty"].AsInteger);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
