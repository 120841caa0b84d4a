using System.Collections.Generic;
using System.IO;
using System.Linq;
using LightJson;
using Start;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.ModePanelTasks
{
    /// <summary>
    /// The Pipes battery from data/StandardBatteries (one board), run through BatteryManager on
    /// the start scene: Listen and a pick off the water's path until Solve unlocks, then the
    /// solve presses, on the path (each cell twice turns it right) or off it.
    /// </summary>
    [Collection("Unity frame loop")]
    public class PipesTests
    {
        /// <summary>The grid's button of a cell index (number = index % 8, colour row = index / 8, top down).</summary>
        private static Button Pipe(int index) => Ui.Find("PipesTaskEngine/gridPanel").GetComponentsInChildren<Button>()
            .Where(x => x.GetComponentInChildren<Text>(true).text == (index % 8 + 1).ToString())
            .OrderByDescending(x => x.GetComponent<RectTransform>().anchoredPosition.y).ElementAt(index / 8);

        [Theory]
        [InlineData(true)]
        [InlineData(false)]
        public void PipesBatteryCountsSolvePressesAndSolvesTheBoardOnlyOnThePath(bool onPath)
        {
            StartScene scene = ShippedBattery.Start("Pipes");
            bool[] path = null;
            var onPathPresses = new Queue<int>();
            bool solving = false;
            for (int step = 0; step < 1000 && BatteryManager.IsRunning; step++)
            {
                Engine.RunFor(0.1);
                if (ShippedBattery.Continue() || Ui.Find("PipesTaskEngine/gridPanel") == null) continue;
                if (path == null) path = ShippedBattery.Entries().Last(x => x["EventType"].AsString == "NewGrid")["Correct"].AsJsonArray.Select(x => x.AsBoolean).ToArray();
                int offPath = System.Array.IndexOf(path, false);
                Button solve = Ui.ActiveButton("solveButton"), listen = Ui.ActiveButton("listenButton");
                if (solve != null)
                {
                    if (!solving) foreach (int i in Enumerable.Range(0, path.Length).Where(i => path[i])) { onPathPresses.Enqueue(i); onPathPresses.Enqueue(i); }
                    solving = true;
                    Input.QueueClick(solve.gameObject);
                }
                else if (listen != null) Input.QueueClick(listen.gameObject);
                else if (Pipe(offPath).interactable) Input.QueueClick(Pipe(solving && onPath ? onPathPresses.Dequeue() : offPath).gameObject);
            }

            Assert.True(BatteryManager.LastRunCompleted, string.Join("\n", Engine.Exceptions));
            List<JsonObject> rows = ShippedBattery.Entries().Where(x => x["EventType"].IsString).ToList();
            // The picks off the path are wrong answers.
            Assert.All(rows.Where(x => x["EventType"].AsString == "Trial"), x => Assert.False(x["CorrectResponse"].AsBoolean));
            // Solve presses count 1, 2, 3 ...: twice the path on it, the allowed four more off it.
            List<int> counts = rows.Where(x => x["EventType"].AsString == "SolveInput").Select(x => x["SolveCount"].AsInteger).ToList();
            Assert.Equal(Enumerable.Range(1, path.Count(x => x) * 2 + (onPath ? 0 : 4)), counts);
            Assert.Equal(onPath, rows.Single(x => x["EventType"].AsString == "GridComplete")["GridSolved"].AsBoolean);
            Directory.Delete(scene.DataDirectory, true);
        }
    }
}
