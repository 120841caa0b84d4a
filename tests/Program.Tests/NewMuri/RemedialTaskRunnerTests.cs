using System.Collections.Generic;
using EFMat;
using JALVOTIA.Core;
using TaskPattern;
using Xunit;

namespace Program.Tests.NewMuri
{
    /// <summary>
    /// The runner of the Muri tasks passes over the remedial block after a passed practice (the
    /// battery tests run practice, remedial and assessment after a failed one).
    /// </summary>
    [Collection("Unity frame loop")]
    public class RemedialTaskRunnerTests
    {
        /// <summary>A block without trials whose practice passed.</summary>
        private class Block : GeneralTask
        {
            public int Runs;

            protected override void SetupLoggers() => Runs++;

            public override ITaskOutput TaskOutput() => new EFMatTaskOutput();
        }

        private class RemedialBlock : Block, IRemedialTask
        {
        }

        [Fact]
        public void RemedialBlockIsPassedOverAfterAPassedPractice()
        {
            var practice = new Block();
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
            Assert.Equal(0, remedial.Runs);
            Assert.Equal(1, assessment.Runs);
        }
    }
}
