using System;
using System.IO;
using Start;
using Xunit;

namespace Program.Tests.Battery
{
    /// <summary>
    /// The start's command loop (what `dotnet run --project start` reads on its standard input)
    /// on the user menu with two users, whose rows are copies of one prefab.
    /// </summary>
    [Collection("Unity frame loop")]
    public class StartCommandsTests
    {
        [Fact]
        public void ClickOfTheSecondUserButtonSelectsTheSecondRowAndTheStartButtonPrintsItsColour()
        {
            StartScene scene = StartScene.Build(Path.Combine(Frames.Reset(), "data"));
            scene.Settle();
            // Two users of the demo study, each left in the first battery of its session.
            foreach (string user in new[] { "Ann", "Ben" })
            {
                scene.Run(new StringReader($"click createNewUserButton\ntype {user}\nclick confirmButton\ntype DEMO\nclick confirmButton\n"), TextWriter.Null);
                BatteryManager.AbortBattery(true);
                scene.Settle();
            }
            var output = new StringWriter();

            scene.Run(new StringReader("click userButton#2\n"), output);

            // The menu as it stands (nobody selected, Start greyed), then the menu with the second
            // row selected: its edit buttons show after Ben's name, and Start turns blue.
            string[] screens = output.ToString().Split("\n---");
            Assert.Equal(2, screens.Length);
            Assert.Contains("[button, disabled, #3E3E3E] MenuManager/userIDMenu/startButton: Start", screens[0]);
            Assert.DoesNotContain("editSessionButton", screens[0]);
            Assert.Contains("[button, #53B1FF] MenuManager/userIDMenu/startButton: Start", screens[1]);
            int ben = screens[1].IndexOf("userNameText: Ben", StringComparison.Ordinal);
            Assert.True(ben > screens[1].IndexOf("userNameText: Ann", StringComparison.Ordinal));
            Assert.True(screens[1].IndexOf("UserButton(Clone)/editSessionButton: Edit Session", StringComparison.Ordinal) > ben);
        }
    }
}
