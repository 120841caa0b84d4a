using System.Collections.Generic;
using System.IO;
using System.Linq;
using EFMat;
using EFMatCongruency;
using EFMatFlanker;
using LightJson;
using LightJson.Serialization;
using SequenceGeneratorAlgorithm;
using UnityEngine;
using Xunit;

namespace Program.Tests.EFMat
{
    /// <summary>
    /// The flanker task as its controller builds it (splash and assessment): each intro waits for
    /// its button, the trials are answered by clicking the response buttons, and the trial log
    /// holds one row a trial.
    /// </summary>
    [Collection("Unity frame loop")]
    public class EFMatFlankerTests
    {
        [Fact]
        public void IntrosAndAssessmentTrialsRunOnClicksAndAreLogged()
        {
            string dataDir = Frames.Reset();

            var viewElements = new GameObject("EFMatFlanker").AddComponent<EFMatCongruencyTaskControllerViewElements>();
            // A flanker scene holds the flanker kinds of the stimulus and response elements.
            var stimulus = new GameObject("FlankerStimulus").AddComponent<EFMatFlankerStimulusViewElements>();
            var response = new GameObject("FlankerResponse").AddComponent<EFMatFlankerResponseViewElements>();
            viewElements.taskViewElements.stimulusViewElements = stimulus;
            viewElements.taskViewElements.responseViewElements = response;
            // Each response button is drawn by an image on its object.
            response.responseA.button.gameObject.AddComponent<UnityEngine.UI.Image>();
            response.responseB.button.gameObject.AddComponent<UnityEngine.UI.Image>();

            var arrows = ScriptableObject.CreateInstance<EFMatCongruencyStimulusSet>();
            arrows.key = "arrows";
            var sprite = Sprite.Create(new Texture2D(4, 4), new Rect(0, 0, 4, 4), Vector2.zero);
            arrows.imagesA = new List<Sprite> { sprite };
            arrows.imagesB = new List<Sprite> { sprite };
            viewElements.stimulusSets = new List<EFMatCongruencyStimulusSet> { arrows };
            var mockTrial = new GameObject("FlankerMockTrial").AddComponent<EFMatFlankerMockTrialViewElements>();
            mockTrial.stimulusSet = arrows;
            mockTrial.responseViewElements.responseA.button.gameObject.AddComponent<UnityEngine.UI.Image>();
            mockTrial.responseViewElements.responseB.button.gameObject.AddComponent<UnityEngine.UI.Image>();
            viewElements.mockTrialViewElements = mockTrial;

            var taskConfig = new EFMatFlankerTaskConfig
            {
                taskOnlyType = EFMatCongruencyTaskConfig.TaskOnlyType.Full,
                enableTutorial = false,
                enablePractice = false,
                stimType = EFMatCongruencyDatasetItem.StimType.Shapes,
                // Two congruent trials pointing left.
                algorithm = new EFMatFlankerFixedTrialsGenerator { Trials = "1,1" },
                TimingConfig = new EFMatFlankerTimingConfig { responseTime = 5f, stimDisplayTime = 0.5f, feedbackTime = 0.1f, itiTime = 0.1f },
                panelScale = 1f,
            };

            bool done = false;
            new EFMatFlankerTaskController()
                .Configure(new EFMatCongruencyTaskControllerConfig { taskConfg = taskConfig, viewElements = viewElements })
                .Begin(c => done = true);

            // The splash's intro, then the assessment's: each ends on its continue button.
            for (int intro = 0; intro < 2; intro++)
            {
                Frames.RunSeconds(0.5);
                Assert.True(Ui.Click("EFMatFlanker/introViewElements/continueButton"));
            }
            for (int trial = 0; trial < 2; trial++)
            {
                // The inter-trial wait and feedback take 0.1 s each; the answer comes within the 5 s response time.
                Frames.RunSeconds(0.5);
                Assert.True(Ui.Click(response.responseA.button.gameObject));
            }
            Assert.True(Frames.RunUntil(() => done, 10));
            Assert.Empty(Frames.Exceptions);

            string logFile = Directory.GetFiles(dataDir, "EFMatFlanker_*.json", SearchOption.AllDirectories).Single();
            var rows = JsonReader.Parse(File.ReadAllText(logFile)).AsJsonObject["Data"].AsJsonArray
                .Select(v => v.AsJsonObject).Where(o => o["Event"].AsString == "Trial").ToList();
            Assert.Equal(2, rows.Count);
            Assert.All(rows, row =>
            {
                Assert.Equal("Left", row["Target"].AsString);
                Assert.True(row["IsCorrect"].AsBoolean);
                Assert.False(row["IsNoResponse"].AsBoolean);
            });
        }
    }
}
