using System.IO;
using System.Linq;
using Start;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.ActivityUx
{
    /// <summary>
    /// The ActivityTest scene as the start opens it (--scene ActivityTest): its one button moves
    /// through the three screens and back to the first.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ActivityTestSceneTests
    {
        /// <summary>
        /// Each run gets its own data folder, so the start never sees files from an earlier run.
        /// </summary>
        [Fact]
        public void EachTapEndsTheScreenAndBeginsTheNextUntilTheCycleComesBack()
        {
            // Engine.Reset clears any state and exceptions left by other tests in the shared frame
            // loop.
            Engine.Reset();
            string data = Path.Combine(Path.GetTempPath(), "activitytest-" + System.Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(data, "StandardBatteries"));
            StartScene scene = StartScene.Build(data);
            scene.Settle();
            // Settle after both the build and the load so the scene's screen is active before any
            // button is counted.
            SceneManager.LoadScene(ActivityTestScene.Name);
            scene.Settle();

            var seen = new System.Collections.Generic.List<string>();
            // Four readings but only three taps: the last reading shows the cycle returned to the
            // first screen.
            for (int tap = 0; tap < 4; tap++)
            {
                // Exactly one active button on each screen, so the tap has no other target.
                Button[] buttons = Object.FindObjectsOfType<Button>().Where(x => x.isActiveAndEnabled).ToArray();
                Assert.Single(buttons);
                seen.Add(buttons[0].GetComponentInChildren<Text>().text);
                if (tap < 3)
                {
                    Input.QueueClick(buttons[0].gameObject);
                    scene.Settle();
                }
            }

            Assert.Equal(new[] { "Screen 1", "Screen 2", "Screen 3", "Screen 1" }, seen);
            Assert.Empty(Engine.Exceptions);
        }
    }
}
