using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LightJson;
using Start;
using Xunit;

namespace Program.Tests.Battery
{
    /// <summary>
    /// The start's command loop (what `dotnet run --project start` reads on its standard input)
    /// on the CorsiBlocks battery: each sequence is answered by the blocks the printed screens
    /// show lit, the first in order, the second backwards.
    /// </summary>
    [Collection("Unity frame loop")]
    public class StartCommandsTests
    {
        private static readonly Regex LitBlock = new Regex(@"^\[button, disabled, #FFEB04\] \S*/(corsiBlock\d+):", RegexOptions.Multiline);

        /// <summary>Runs the commands; returns what they print.</summary>
        private static string Run(StartScene scene, params string[] commands)
        {
            var output = new StringWriter();
            foreach (string command in commands) Assert.True(scene.Command(command, output));
            return output.ToString();
        }

        /// <summary>The blocks lit on the printed screens, in the order they lit.</summary>
        private static List<string> Lit(string printed)
        {
            var lit = new List<string>();
            string last = null;
            foreach (string screen in printed.Split("\n---"))
            {
                string now = LitBlock.Match(screen).Success ? LitBlock.Match(screen).Groups[1].Value : null;
                if (now != null && now != last) lit.Add(now);
                last = now;
            }
            return lit;
        }

        [Fact]
        public void CorsiSequencesAnsweredByTheLitBlocksOnThePrintedScreenAreLoggedRightThenWrong()
        {
            StartScene scene = ShippedBattery.Start("CorsiBlocks", seed: 3);
            List<string> first = Lit(Run(scene, "click continueButton", "wait 6", "click playButton", "wait 10"));
            Assert.Equal(2, first.Count);
            Run(scene, first.Select(x => "click " + x).Append("click submitButton").ToArray());

            List<string> second = Lit(Run(scene, "wait 10"));
            Assert.Equal(2, second.Count);
            second.Reverse();
            Run(scene, second.Select(x => "click " + x).Concat(new[] { "click submitButton", "wait 3", "click menuButton", "click continueButton" }).ToArray());
            Assert.False(scene.Command("quit", new StringWriter()));

            List<JsonObject> trials = ShippedBattery.Files("SimpleCorsiTrial").Single()["Data"].AsJsonArray.Select(x => x.AsJsonObject).ToList();
            Assert.Equal(new[] { true, false }, trials.Select(x => x["perfect_answer"].AsBoolean));
            Assert.Equal(trials[0]["target_sequence"].AsString, trials[0]["response_sequence"].AsString);
        }
    }
}
