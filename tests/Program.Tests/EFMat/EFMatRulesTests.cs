using System;
using System.Collections.Generic;
using System.Linq;
using EFMat;
using SequenceGeneratorAlgorithm;
using TaskPattern;
using Xunit;
using Item = EFMatCongruency.EFMatCongruencyDatasetItem;

namespace Program.Tests.EFMat
{
    /// <summary>The rules the EFMat tasks run on: the task order of the controller and the rule-switch trial lists.</summary>
    [Collection("Unity frame loop")]
    public class EFMatRulesTests
    {
        private class StageTask : GeneralTask
        {
            public readonly string Name;
            public bool FailsPractice;
            public StageTask(string name) { Name = name; }
            protected override ITaskTrial NextTrial(ITaskTrial currentTrial, ITaskAlgorithmValue algorithmValue) => null;
            public override ITaskOutput TaskOutput() => new EFMatTaskOutput { failedPractice = FailsPractice };
        }

        private class RemedialStageTask : StageTask, IRemedialTask
        {
            public RemedialStageTask(string name) : base(name) { }
        }

        private class Stages : IEFMatTasksBuilder
        {
            public List<ITask> Tasks { get; } = new List<ITask>();
            public int Count => Tasks.Count;
            public void BuildTasks() { }
        }

        /// <summary>Runs its stages in order and records each one's start.</summary>
        private class RecordingController : EFMatGeneralTaskController
        {
            public readonly List<string> Ran = new List<string>();
            public RecordingController(IEFMatTasksBuilder stages) { Tasks = stages; }
            protected override bool IsTaskRunner() => true;
            protected override void RunTask(ITask task)
            {
                Ran.Add(((StageTask)task).Name);
                base.RunTask(task);
            }
        }

        [Theory]
        [InlineData(false, "practice,assessment")]
        [InlineData(true, "practice,remedial,assessment")]
        public void RemedialRunsOnlyAfterAFailedPractice(bool failsPractice, string expected)
        {
            Frames.Reset();
            var stages = new Stages();
            stages.Tasks.Add(new StageTask("practice") { FailsPractice = failsPractice });
            stages.Tasks.Add(new RemedialStageTask("remedial"));
            stages.Tasks.Add(new StageTask("assessment"));

            var controller = new RecordingController(stages);
            controller.Begin(c => { });

            Assert.Equal(expected, string.Join(",", controller.Ran));
        }

        [Fact]
        public void MixedRuleSwitchListHoldsEverySetAndKeepsTheRepeatLimits()
        {
            var generator = new RuleSwitchSequenceGenerator(3);
            generator.SetRestrictions(2, 3, 3);
            var list = generator.GenerateStimList();

            Assert.Equal(24, list.Count);
            Assert.Equal(12, list.Count(i => i.problemType == Item.ProblemType.Color));
            Assert.Equal(12, list.Count(i => i.trialType == Item.TrialType.Congruent));
            Assert.True(LongestRun(list, i => (int)i.problemType) <= 2);
            Assert.True(LongestRun(list, i => (int)i.stimShape) <= 3);
            Assert.True(LongestRun(list, i => (int)i.stimColor) <= 3);
        }

        private static int LongestRun(List<Item> list, Func<Item, int> key)
        {
            int longest = 0, run = 0;
            for (int i = 0; i < list.Count; i++)
            {
                run = i > 0 && key(list[i]) == key(list[i - 1]) ? run + 1 : 1;
                longest = Math.Max(longest, run);
            }
            return longest;
        }
    }
}
