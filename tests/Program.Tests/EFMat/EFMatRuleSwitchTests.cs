using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMatCongruency;
using EFMatRuleSwitch;
using LightJson;
using LightJson.Serialization;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The rule-switch colour practice as its controller builds it: the fixed trials (a red square,
    /// then a blue circle, matched by colour) answered by clicks, one trial-log row each.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatRuleSwitchTests
    {
        [Fact]
        public void ColorPracticeTrialsAreScoredByColourAndLogged()
        {
            string dataDir = Frames.Reset();

            var viewElements = new GameObject("EFMatRuleSwitch").AddComponent<EFMatCongruencyTaskControllerViewElements>();
            // A rule-switch scene holds the rule-switch kinds of the stimulus and response elements.
            var stimulus = new GameObject("RuleSwitchStimulus").AddComponent<EFMatRuleSwitchStimulusViewElements>();
            var response = new GameObject("RuleSwitchResponse").AddComponent<EFMatRuleSwitchResponseViewElements>();
            viewElements.taskViewElements.stimulusViewElements = stimulus;
            viewElements.taskViewElements.responseViewElements = response;
            // The cue label and letter-number texts are TextMeshPro texts in the scene.
            stimulus.stimViewElements.label = stimulus.stimViewElements.gameObject.AddComponent<TMPro.TextMeshProUGUI>();
            stimulus.stimViewElements.letterNumStim = new GameObject("letterNumStim").AddComponent<TMPro.TextMeshProUGUI>();

            var set = ScriptableObject.CreateInstance<global::EFMat.EFMatCongruencyStimulusSet>();
            set.key = "default";
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            set.shapesA = new List<Sprite> { sprite };
            set.shapesB = new List<Sprite> { sprite };
            set.colorsA = new List<Color> { Color.red };
            set.colorsB = new List<Color> { Color.blue };
            viewElements.stimulusSets = new List<global::EFMat.EFMatCongruencyStimulusSet> { set };

            var taskConfig = new EFMatRuleSwitchTaskConfig
            {
                taskOnlyType = EFMatRuleSwitchTaskConfig.TaskOnlyType.ColorPractice,
                singlePracticeErrorsForRemedial = 2,
                TimingConfig = new EFMatRuleSwitchTimingConfig { responseTime = 5f, stimDisplayTime = 2f, feedbackTime = 0.1f, itiTime = 0.1f },
                panelScale = 1f,
            };

            bool done = false;
            new EFMatRuleSwitchController()
                .Configure(new EFMatRuleSwitchControllerConfig { taskConfig = taskConfig, taskConfg = taskConfig, viewElements = viewElements })
                .Begin(c => done = true);

            // Red square: colour A (left button); blue circle: colour B (right button).
            foreach (Button button in new[] { response.responseA.button, response.responseB.button })
            {
                // The trial disables the buttons when it presents them and enables them when it asks for the response.
                Assert.True(Frames.RunUntil(() => !button.enabled, 5));
                Assert.True(Frames.RunUntil(() => button.enabled, 5));
                Frames.RunSeconds(0.3); // the participant's reaction time
                Assert.True(Ui.Click(button.gameObject));
            }
            Assert.True(Frames.RunUntil(() => done, 10));
            Assert.Empty(Frames.Exceptions);

            string logFile = Directory.GetFiles(dataDir, "EFMatRuleSwitch_*.json", SearchOption.AllDirectories).Single();
            var rows = JsonReader.Parse(File.ReadAllText(logFile)).AsJsonObject["Data"].AsJsonArray
                .Select(v => v.AsJsonObject).Where(o => o["Event"].AsString == "Trial").ToList();
            Assert.Equal(new[] { "Red", "Blue" }, rows.Select(r => r["TargetProp1"].AsString));
            Assert.All(rows, row =>
            {
                Assert.Equal("Color", row["ProblemType"].AsString);
                Assert.True(row["IsCorrect"].AsBoolean);
            });
        }
    }
}
