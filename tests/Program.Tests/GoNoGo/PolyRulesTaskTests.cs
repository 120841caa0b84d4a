using System.IO;
using System.Linq;
using CoreSessionTimer;
using GoNoGo;
using LightJson.Serialization;
using PolyRules;
using RALNOFEN.Scripting;
using TaskPattern;
using UnityEngine;
using Xunit;

namespace Program.Tests.GoNoGo
{
    /// <summary>
    /// A PolyRules run of generated trials, with the task's own parts on the general task
    /// builder: choosing the answer that fits the rule is correct, the other answer and a timeout
    /// are not, the run ends with its trials, and the accumulator and trial log hold each trial.
    /// </summary>
    [Collection("Unity frame loop")]
    public class PolyRulesTaskTests
    {
        /// <summary>Runs an action in the next frame, where the trial sequence's awaits resume on the frame loop.</summary>
        private class FrameCall : MonoBehaviour
        {
            public System.Action Action;
            private void Update() { var action = Action; Action = null; action?.Invoke(); }
        }

        [Fact]
        public void FittingAnswerIsCorrectOtherAnswerAndTimeoutAreNot()
        {
            string dataDir = Frames.Reset();
            var elements = new GameObject("PolyRules").AddComponent<PolyRulesTaskViewElements>();

            var taskConfig = new PolyRulesTaskConfig
            {
                TimingConfig = new PolyRulesTaskTimingConfig { trialTimeoutTime = 3f, stimDisplayTime = 1f },
                TrialGenerationProps = new PolyRulesTrialGenerationProperties { TrialCount = 3, RuleCount = 2, DifferentRuleChance = 0.5 },
                TerminationRules = new GoNoGoGeneralTerminationRules(),
                InputMethod = PolyRulesInputMethod.Tap,
                SessionTimedTaskProperties = new NullSessionTimedTaskProperties(),
                BuilderConfig = new PolyRulesTaskBuilderConfig { ScriptContext = new GlobalRuntimeContext() },
            };
            taskConfig.Dataset = new PolyRulesTaskDataset(taskConfig);

            var configurator = new PolyRulesTaskItemConfigurator();
            var builder = new GeneralTaskBuilder();
            builder.SetTask(new PolyRulesTask());
            builder.SetTaskConfig(taskConfig);
            builder.SetTaskView(new PolyRulesTaskView());
            builder.SetTaskViewElements(elements);
            builder.SetTaskViewConfig(new PolyRulesTaskViewConfig { TerminationRules = taskConfig.TerminationRules, sessionTimerKey = "" });
            builder.SetTrial(new PolyRulesTaskTrial());
            builder.SetTrialSequenceController(new PolyRulesTrialSequenceController());
            builder.SetStimulusView(new PolyRulesTaskStimulusView());
            builder.SetStimulusViewElements(elements.StimulusViewElements);
            builder.SetResponseView(new PolyRulesTaskResponseView());
            builder.SetResponseViewElements(elements.ResponseViewElements);
            builder.SetTrialLogger(new PolyRulesTaskTrialLogger(taskConfig.BuilderConfig));
            builder.SetSummaryLogger(new PolyRulesTaskSummaryLogger(taskConfig.BuilderConfig));
            builder.SetAccumulator(new PolyRulesTaskAccumulator());
            builder.SetItemConfigurator(configurator);
            builder.SetItemConfiguratorConfig(new PolyRulesTaskItemConfiguratorConfig { Dataset = taskConfig.Dataset });
            var task = (GeneralTask)builder.Build(taskConfig.BuilderConfig);

            bool done = false;
            new GameObject("Begin").AddComponent<FrameCall>().Action = () => task.Begin(t => done = true);
            Frames.Run(1);

            var response = elements.ResponseViewElements;
            // Trial 1: the answer that fits; trial 2: the other one; trial 3: no answer within 3 s.
            for (int trial = 0; trial < 2; trial++)
            {
                Frames.RunSeconds(0.5);
                var trialItem = configurator.CurrentTrial;
                Assert.True(trialItem.RuleSet.Fits(trialItem.Stimulus, trialItem.correctIndex == 0 ? trialItem.Answer1 : trialItem.Answer2));
                int chosen = trial == 0 ? trialItem.correctIndex : 1 - trialItem.correctIndex;
                Assert.True(Ui.Click((chosen == 0 ? response.ResponseView1 : response.ResponseView2).button.gameObject));
                Frames.RunSeconds(1.5);
            }

            Assert.True(Frames.RunUntil(() => done, 8), string.Join("\n", Frames.Exceptions));
            Assert.Empty(Frames.Exceptions);

            var totals = (PolyRulesTaskAccumulatorOutput)task.TaskAccumulator.Output();
            Assert.Equal(3, totals.TotalTrials);
            Assert.Equal(1, totals.TotalCorrect);
            Assert.Equal(2, totals.TotalIncorrect);

            var log = Directory.GetFiles(dataDir, "*.json", SearchOption.AllDirectories).Single(f => f.Contains("PolyRulesTrial"));
            var entries = JsonReader.Parse(File.ReadAllText(log))["Data"].AsJsonArray.Where(e => e["Trial"].IsNumber).ToList();
            Assert.Equal(new[] { true, false, false }, entries.Select(e => e["IsCorrect"].AsBoolean));
            Assert.True(entries[2]["TimedOut"].AsBoolean);
        }
    }
}
