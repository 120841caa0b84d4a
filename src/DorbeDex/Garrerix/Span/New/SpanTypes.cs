using UnityEngine;

namespace DorbeDex.Garrerix.Span.New
{
    /// <summary>
    /// The span game's manager. No task of the program runs the span game, so it only holds the
    /// game's kinds and answers no input of its own.
    /// </summary>
    public class SpanManager : GarrerixGameManager
    {
        public enum ComplexType { Fast, Slow, MAX }

        public enum ComplexMovementDirection { up, down, left, right, MAX }

        public enum ComplexMovementScheme { LeftAndRight, All }

        public enum ComplexSpanTypesUsed { Alternating, SlowAndFast, SlowOnly, FastOnly }

        private static SpanManager instance;

        public static SpanManager Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<SpanManager>();
                }
                return instance;
            }
        }

        public override bool HandleTouchInput(Touch touch) { return false; }

        public override bool HandleMouseInput() { return false; }

        protected override void FillFeedbackModel() { }

        public override void QuitGame() { }

        public override void NotifyPlayerEnteredEndLevel() { }

        public override void NotifyPlayerDied() { }
    }

    /// <summary>Where a span response set's objects stop moving.</summary>
    public class StopZone : MonoBehaviour
    {
    }

    /// <summary>The span pattern's options that the hints tell of.</summary>
    public static class SpanPattern
    {
        public static bool ReversalsEnabled { get; set; }
        public static bool DistractorsEnabled { get; set; }
    }
}
