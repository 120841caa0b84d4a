using UnityEngine;
using Xunit;

namespace Program.Tests.Misc
{
    /// <summary>The dial's step rules: a masked dial climbs and falls back; a short tap moves one full step.</summary>
    [Collection("Unity frame loop")]
    public class TaskDialTests
    {
        static TaskDial NewDial()
        {
            Frames.Reset();
            var dial = new GameObject("Dial").AddComponent<TaskDial>();
            Frames.Run();
            return dial;
        }

        [Fact]
        public void MaskedDialStepsClimbToTheTopAndFallBack()
        {
            var dial = NewDial();
            var steps = new int[8];
            for (int initial = 0; initial < 8; initial++)
            {
                dial.Initialize(true, 5, initial, 1);
                steps[initial] = dial.GetCurrentStep();
            }
            Assert.Equal(new[] { 0, 1, 2, 3, 4, 3, 2, 1 }, steps);
        }

        [Fact]
        public void ShortTapMovesOneFullStepInItsDirection()
        {
            var dial = NewDial();
            dial.Initialize(false, 4, 1, 1);
            dial.RotateRightCallback(true);
            Frames.Run(2);
            dial.RotateRightCallback(false);
            Assert.Equal(2, dial.GetCurrentStep());

            dial.RotateLeftCallback(true);
            Frames.Run(2);
            dial.RotateLeftCallback(false);
            Assert.Equal(1, dial.GetCurrentStep());
        }
    }
}
