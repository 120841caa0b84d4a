using MoreMountains.InfiniteRunnerEngine;
using UnityEngine;
using Xunit;

namespace Program.Tests.Misc
{
    /// <summary>The runner's pause: a second Pause resumes, with the speed and status from before the pause.</summary>
    [Collection("Unity frame loop")]
    public class RunnerGameManagerTests
    {
        [Fact]
        public void SecondPauseResumesWithTheStatusAndSpeedFromBefore()
        {
            Frames.Reset();
            var manager = new GameObject("GameManager").AddComponent<GameManager>();
            Frames.Run();
            manager.SetStatus(GameManager.GameStatus.GameInProgress);

            manager.Pause();
            Assert.Equal(GameManager.GameStatus.Paused, manager.Status);
            Assert.Equal(0f, Time.timeScale);

            manager.Pause();
            Assert.Equal(GameManager.GameStatus.GameInProgress, manager.Status);
            Assert.Equal(1f, Time.timeScale);
        }
    }
}
