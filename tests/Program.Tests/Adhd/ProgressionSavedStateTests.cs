using System;
using ADHD.Progression;
using LightJson;
using RALNOFEN.Users;
using Xunit;

namespace Program.Tests.Adhd
{
    /// <summary>
    /// The rules the progression's menu rests on: a scheme names each step's stage, and saved
    /// progress restarts only the session being run and never goes back.
    /// </summary>
    [Collection("Unity frame loop")]
    public class ProgressionSavedStateTests
    {
        private static JsonValue Scheme(string stepTwo) => JsonValue.Parse(
            "{\"version\":1,\"sessions\":[{\"id\":\"s1\",\"steps\":[\"a\",\"b\"]},{\"id\":\"s2\",\"steps\":[\"b\"]}]," +
            "\"steps\":[{\"id\":\"a\",\"presentationId\":\"A\",\"subbatteryStageName\":\"A\",\"expectedNumberOfRuns\":1}," + stepTwo + "]}");

        [Fact]
        public void ProgressRestartsOnlyTheRunSessionAndNeverGoesBack()
        {
            Frames.Reset();
            var scheme = new ProgressionScheme(Scheme("{\"id\":\"b\",\"subbatteryStageName\":\"B\",\"expectedNumberOfRuns\":2}"));
            Assert.Equal(3, scheme.GetTotalNumExpectedRunsInSession("s1"));

            PlayerData.SetJsonValue("Progress", JsonValue.Parse("{\"sessions\":[{\"id\":\"s1\",\"step\":2},{\"id\":\"s2\",\"step\":1}]}"));
            var state = new ProgressionSavedState(scheme);
            state.LoadFromPlayerData("Progress");
            state.ClearProgressForSession("s1");
            Assert.False(state.IsSessionCompleted("s1"));
            Assert.True(state.IsSessionCompleted("s2"));
            Assert.Equal("a", state.GetCurrentStepForSession("s1").id);

            state.SetStepCompleted("s1", 1);
            state.SetStepCompleted("s1", 0);
            state.SetStepCompleted("unknown", 0);
            Assert.True(state.IsSessionCompleted("s1"));
            state.SaveToPlayerData("Progress");
            Assert.Equal("{\"sessions\":[{\"id\":\"s2\",\"step\":1},{\"id\":\"s1\",\"step\":2}]}", PlayerData.GetJsonValue("Progress").ToString());

            // A step must name its stage, and its run count must be a whole number.
            Assert.Throws<FormatException>(() => new ProgressionScheme(Scheme("{\"id\":\"b\",\"expectedNumberOfRuns\":2}")));
            Assert.Throws<FormatException>(() => new ProgressionScheme(Scheme("{\"id\":\"b\",\"subbatteryStageName\":\"B\",\"expectedNumberOfRuns\":\"2\"}")));
        }
    }
}
