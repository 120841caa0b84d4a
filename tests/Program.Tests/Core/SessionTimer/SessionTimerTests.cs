/*
 * Starts a 2 s session timer keyed "s" through the manager's battery-stage entry, then checks a
 * task helper against it as frames advance. Before expiry a repeat is allowed; after it the task
 * must end, with neither a repeat nor continuing. The end-session stage then removes the timer.
 * ClearAllTimers runs first so no timer left from earlier shares the key.
 */
using CoreSessionTimer;
using Stimuli;
using Xunit;

namespace Program.Tests.Core.SessionTimer
{
    [Collection("Unity frame loop")]
    public class SessionTimerTests
    {
        [Fact]
        public void SessionStageTimesOutOnTheFrameLoopAndEndsTheTaskWithoutRepeat()
        {
            Frames.Reset();
            var manager = SessionTimerManager.Instance;
            manager.ClearAllTimers();
            manager.RunBatteryStage(new SessionTimerStageInfo { Key = "s", Options = new StartSessionTimerProperties { Duration = 2 } });
            var props = new GeneralSessionTimedTaskProperties
            {
                Key = "s", MaxRepeatCount = 2, MinTimeForRepeat = 0.5, InterruptTaskOnSessionEnd = true
            };
            var helper = new SessionTimedTaskHelper(props);

            Frames.RunSeconds(1);
            Assert.False(helper.ShouldEndTask());
            helper.FinalizeAndSetOutputs(repeatDesired: true);
            Assert.True(props.ShouldRepeat);            // about 1 s left, more than the 0.5 s needed
            Assert.True(props.ShouldContinueSession);

            // The extra 1.5 s brings the total to 2.5 s, past the 2 s duration.
            Frames.RunSeconds(1.5);
            Assert.True(helper.ShouldEndTask());
            helper.FinalizeAndSetOutputs(repeatDesired: true);
            Assert.False(props.ShouldRepeat);
            Assert.False(props.ShouldContinueSession);

            manager.RunBatteryStage(new SessionTimerStageInfo { Key = "s", Options = new EndSessionTimerProperties() });
            Assert.Null(manager.GetTimer("s"));
        }
    }
}
