/*
 * Reads battery stages through StageReader, which picks the stage class from the "Type" key, and
 * checks set values, field defaults, the first listed nested choices and precursor behaviour. It
 * also checks that writing a stage back keeps every input key with the same JSON text, and that a
 * second read and write gives identical output.
 */
using Algorithm.AlgorithmTimeConstraints;
using Algorithm.ItemSelector;
using LightJson;
using LightJson.Serialization;
using RALNOFEN.Scripting;
using Stimuli;
using Xunit;

namespace Program.Tests.Parameters
{
    /// <summary>A battery stage read from its JSON as batteries load it, and written back.</summary>
    public class StageInfoJsonTests
    {
        /// <summary>
        /// Parses the text and reads it as a base BatteryStageInfo, so the concrete class comes
        /// from the JSON alone.
        /// </summary>
        private static BatteryStageInfo ReadStage(string json) =>
            StageReader.Read<BatteryStageInfo>(JsonReader.Parse(json).AsJsonObject);

        [Fact]
        public void StroopStageReadsSetValuesDefaultsAndItsChoiceAndWritesThemBack()
        {
            JsonObject input = JsonReader.Parse(
                "{\"Type\":\"NewDmccStroopTask\",\"StageLabel\":\"Colour words\",\"StimulusDuration\":2," +
                "\"Algorithm\":{\"Type\":\"InOrderItemSelector\",\"UniqueItemsCount\":4}}").AsJsonObject;

            var stage = Assert.IsType<NewDmccStroopTaskStageInfo>(StageReader.Read<BatteryStageInfo>(input));
            // The JSON key "StageLabel" surfaces on the object as DisplayText.
            Assert.Equal("Colour words", stage.DisplayText);
            Assert.Equal(2.0, stage.StimulusDuration);             // set in the JSON
            Assert.Equal(0.25, stage.ITIDuration);                 // its DoubleFieldDisplay default
            Assert.Equal("default", stage.DatasetId);
            Assert.True(stage.EnablePractice);
            Assert.Equal(4, Assert.IsType<InOrderItemSelector>(stage.Algorithm).UniqueItemsCount);
            Assert.IsType<AlgorithmNoTimeConstraint>(stage.TimeConstraint); // first listed choice
            Assert.IsType<NoStagePrecursor>(stage.StagePrecursor);

            JsonObject written = stage.Serialize();
            Assert.Equal("NewDmccStroopTask", written["Type"].AsString);
            // The written object may hold more keys than the input (defaults such as ITIDuration),
            // but each input key must come back with identical text.
            foreach (var pair in input)
            {
                Assert.Equal(pair.Value.ToString(), written[pair.Key].ToString());
            }
            Assert.Equal(0.25, written["ITIDuration"].AsNumber);
            // Once defaults have been written out, a further read and write changes nothing.
            Assert.Equal(written.ToString(), ReadStage(written.ToString()).Serialize().ToString());
        }

        [Fact]
        public void ConditionalStageTakesItsRunValueFromTheKeyWhenTheContextHoldsIt()
        {
            BatteryStageInfo stage = ReadStage(
                "{\"Type\":\"NewDmccStroopTask\",\"StagePrecursor\":{\"Type\":\"Boolean Conditional\",\"RunStage\":true,\"RunStageKey\":\"DoStroop\"}}");
            var context = new GlobalRuntimeContext();

            // With "DoStroop" absent from the context, the precursor falls back to its own
            // RunStage value; after the key is declared false, the key's value takes over.
            Assert.True(stage.GetShouldRun(context));   // key not set: its own value
            context.DeclareVariable("DoStroop", false);
            Assert.False(stage.GetShouldRun(context));
        }
    }
}
