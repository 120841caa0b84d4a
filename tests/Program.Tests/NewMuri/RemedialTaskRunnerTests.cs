using System.Collections.Generic;
using EFMat;
using JALVOTIA.Core;
using TaskPattern;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The runner of the Muri tasks plays the remedial block only after a failed practice.
    /// </summary>
    [Collection("Unity frame loop")]
    public class RemedialTaskRunnerTests
    {
        /// <summary>A block without trials that reports whether its practice failed.</summary>
        private class Block : GeneralTask
        {
            public bool Failed;
            public int Runs;

            protected override void SetupLoggers() => Runs++;

            public override ITaskOutput TaskOutput() => new EFMatTaskOutput { failedPractice = Failed };
        }

        private class RemedialBlock : Block, IRemedialTask
        {
        }

        [Theory]
        [InlineData(true, 1)]
        [InlineData(false, 0)]
        public void RemedialBlockRunsOnlyAfterAFailedPractice(bool practiceFailed, int remedialRuns)
        {
            var practice = new Block { Failed = practiceFailed };
            var remedial = new RemedialBlock();
            var assessment = new Block();
            bool completed = false;
            var runner = new RemedialTaskRunner
            {
                Tasks = new List<ITask> { practice, remedial, assessment },
                OnCompleted = r => completed = true
            };

            runner.Start();

            Assert.True(completed);
            Assert.Equal(1, practice.Runs);
            Assert.Equal(remedialRuns, remedial.Runs);
            Assert.Equal(1, assessment.Runs);
        }
    }
}
