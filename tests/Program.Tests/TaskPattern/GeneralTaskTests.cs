using System.Collections.Generic;
using System.Linq;
using CoreSequence;
using TaskPattern;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.TaskPattern
{
    /// <summary>
    /// A task built by GeneralTaskBuilder: its trials are answered by clicking the response view's
    /// button, or time out on the frame loop.
    /// </summary>
    [Collection("Unity frame loop")]
    public class GeneralTaskTests
    {
        /// <summary>Keeps every result the task hands to the accumulator.</summary>
        private class RecordingAccumulator : GeneralTaskAccumulator
        {
            public readonly List<ITaskTrialResult> Results = new List<ITaskTrialResult>();

            public override void AddResults(ITaskTrialResult taskTrialResult, ITaskTrialOutput trialOutput)
            {
                Results.Add(taskTrialResult);
            }
        }

        /// <summary>Every trial's one sequence asks to abort the task.</summary>
        private class AbortingSequenceController : GeneralTrialSequenceController
        {
            protected override List<ITrialSequence> BuildSequences()
            {
                return new List<ITrialSequence> { new SimpleSequence("abort").AddAbort("stop") };
            }
        }

        private static (ITask task, GeneralTaskTrialLogger logger, RecordingAccumulator accumulator, Button button)
            BuildTask(int trials, float timeoutSeconds = 0, ITrialSequenceController sequenceController = null)
        {
            Frames.Reset();
            var elements = new GameObject("ResponseView").AddComponent<GeneralTaskResponseViewElements>();
            var logger = new GeneralTaskTrialLogger();
            var accumulator = new RecordingAccumulator();

            var builder = new GeneralTaskBuilder();
            builder.SetResponseViewElements(elements);
            builder.SetAlgorithmConfig(new SimpleSequenceAlgorithmConfig(trials));
            builder.SetResponderConfig(new GeneralTaskResponderConfig
            {
                timingConfig = new GeneralTaskTimingConfig { trialTimeoutTime = timeoutSeconds }
            });
            builder.SetTrialLogger(logger);
            builder.SetAccumulator(accumulator);
            builder.SetTrialSequenceController(sequenceController);

            return (builder.Build(null), logger, accumulator, elements.button);
        }

        private static GeneralTaskResponderOutput ResponderOutput(ITaskTrialLoggerRecord record)
        {
            var trialOutput = (GeneralTaskTrialOutput)((GeneralTaskTrialLoggerRecord)record).trialOutput;
            return (GeneralTaskResponderOutput)((GeneralTaskResponseOutput)trialOutput.responseOutput).responderOutput;
        }

        [Fact]
        public void ClickedTrialsAreLoggedAndAccumulatedOnceEach()
        {
            var (task, logger, accumulator, button) = BuildTask(3);
            bool done = false;
            task.Begin(t => done = true);

            for (int i = 0; i < 3; i++)
            {
                Frames.Run(2);
                Assert.False(done);
                Assert.True(Ui.Click(button.gameObject));
            }
            Frames.Run(2);

            Assert.True(done);
            Assert.Equal(3, logger.TrialRecords().Count);
            Assert.Equal(3, accumulator.Results.Count);
            Assert.All(logger.TrialRecords(), r => Assert.False(ResponderOutput(r).timedOut));
            Assert.All(logger.TrialRecords(), r => Assert.Equal(0, ResponderOutput(r).selectedInt));
        }

        [Fact]
        public void UnansweredTrialTimesOutOnTheFrameLoop()
        {
            var (task, logger, accumulator, button) = BuildTask(1, timeoutSeconds: 1f);
            bool done = false;
            task.Begin(t => done = true);

            Frames.RunSeconds(0.8);
            Assert.False(done);
            Frames.RunSeconds(0.4);

            Assert.True(done);
            var output = ResponderOutput(logger.TrialRecords().Single());
            Assert.True(output.timedOut);
            Assert.Equal(-1, output.selectedInt);
            Assert.True(((GeneralTaskTrialResult)accumulator.Results.Single()).timedOut);

            // A click after the timeout counts for nothing.
            Ui.Click(button.gameObject);
            Assert.Single(logger.TrialRecords());
        }

        [Fact]
        public void AbortRequestFromTheTrialSequenceEndsTheTask()
        {
            var (task, logger, accumulator, button) = BuildTask(3, sequenceController: new AbortingSequenceController());
            bool done = false;
            task.Begin(t => done = true);

            Assert.True(Frames.RunUntil(() => done, 1));
            Assert.Single(accumulator.Results);
            Assert.Equal("stop", ((GeneralTask)task).AbortRequest.reason);
        }
    }
}
