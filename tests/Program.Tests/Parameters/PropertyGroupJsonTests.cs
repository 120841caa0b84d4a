/*
 * Checks that parameter groups read from JSON choose their nested classes by a "Type" key, fill
 * fields left out with their display defaults, link each child to its parent, and write themselves
 * back out as JSON. It also checks that the variable keys set in a group are collected as needed
 * inputs of a fixed type. Every group here is built through Read, so each test covers construction
 * and deserialization together.
 */
using Algorithm.ItemSelector;
using Algorithm.RandomSequenceConstraint;
using Algorithm.ValueSource;
using LightJson.Serialization;
using RALNOFEN.Parameters;
using Xunit;

namespace Program.Tests.Parameters
{
    public class PropertyGroupJsonTests
    {
        /// <summary>
        /// Builds an empty group with its parameterless constructor and then fills it from the
        /// parsed object, so only groups with a public parameterless constructor can be read this
        /// way.
        /// </summary>
        private static T Read<T>(string json) where T : IPropertyGroup, new()
        {
            var group = new T();
            group.Deserialize(JsonReader.Parse(json).AsJsonObject);
            return group;
        }

        [Fact]
        public void SelectorReadsItsChoiceSetValueAndDefaultAndWritesThemBack()
        {
            // The nested "Type" value is the choice's JSON name, "SameAmountOfEach", and not a
            // class name; the assertion below shows which class it resolves to.
            var selector = Read<RandomWithoutReplacementItemSelector>(
                "{\"Type\":\"RandomWithoutReplacementItemSelector\",\"UniqueItems\":{\"Type\":\"SameAmountOfEach\",\"UniqueItemsCount\":4}}");

            var items = Assert.IsType<RandomWithoutReplacementUniqueItemsByAmount>(selector.UniqueItems);
            Assert.Equal(4, items.UniqueItemsCount);   // set in the JSON
            Assert.Equal(1, items.AmountOfEach);       // default of its IntFieldDisplay
            // Deserialization wires the child back to the selector that read it.
            Assert.Same(selector, items.GetParent());

            // The expected text is compared exactly, so key order matters: the fields read keep
            // their order and the defaulted AmountOfEach is appended at the end.
            Assert.Equal(
                "{\"Type\":\"RandomWithoutReplacementItemSelector\",\"UniqueItems\":{\"Type\":\"SameAmountOfEach\",\"UniqueItemsCount\":4,\"AmountOfEach\":1}}",
                selector.Serialize().ToString());
        }

        [Fact]
        public void GroupListReadsEachItemByItsTypeAndWritesThemBack()
        {
            const string json = "{\"Type\":\"RandomWithReplacementItemSelector\",\"UniqueItemsCount\":3," +
                                "\"Constraints\":[{\"Type\":\"MaxConsecutiveConstraint\",\"MaxConsecutive\":1}]}";
            var selector = Read<RandomWithReplacementItemSelector>(json);

            var constraint = Assert.IsType<MaxConsecutiveConstraint>(Assert.Single(selector.Constraints));
            Assert.Equal(1, constraint.MaxConsecutive);
            // No field of this selector is left to a default, so the written text must match the
            // input character for character.
            Assert.Equal(json, selector.Serialize().ToString());

            // Initialize has to run before GetNextItem; with three items and at most one in a row,
            // each of the 21 draws must differ from the one before it.
            selector.Initialize(); // with at most one in a row, no item follows itself
            int previous = selector.GetNextItem();
            for (int i = 0; i < 20; i++)
            {
                int next = selector.GetNextItem();
                Assert.NotEqual(previous, next);
                previous = next;
            }
        }

        [Fact]
        public void MirroredFieldTakesItsDefaultFromTheParentsDisplay()
        {
            IValueSource source = Read<AlgorithmValueSource>(
                "{\"Translation\":{\"Type\":\"LinearDifficultyTranslation\",\"StepSize\":2,\"BaseValueKey\":\"Base\"}}");

            // The cast is needed because the value was read through the IValueSource interface.
            var linear = Assert.IsType<LinearDifficultyTranslation>(((AlgorithmValueSource)source).Translation);
            Assert.Equal(2.0, linear.StepSize);
            Assert.Equal(100.0, linear.Maximum);       // AlgorithmValueSource's DoubleFieldDisplay("Max", ..., 100)
            Assert.Equal("Base", linear.BaseValueKey);
            // A key field absent from the JSON reads as an empty string, not null.
            Assert.Equal("", linear.MinimumKey);
        }

        [Fact]
        public void ExtractedKeysBecomeNeededVariablesAndAClashingTypeThrows()
        {
            var rectifier = new InputRectificationContainer();
            new AlgorithmValueSource { Translation = new LinearDifficultyTranslation { StepSizeKey = "Level" } }.ExtractVariables(rectifier);

            // Only the key that is actually set becomes a needed variable, since key fields left
            // empty add nothing, and a step-size key is recorded as double.
            Assert.Equal(new[] { "Level" }, rectifier.unsatisfiedVariables);
            Assert.Equal(typeof(double), rectifier.typeMapping["Level"].valueType);
            // "Level" is already mapped to double in this container, so a list translation
            // claiming the same key for another type must throw.
            Assert.Throws<RALNOFEN.Parameters.Exceptions.KeyMismatchException>(() =>
                new ListDifficultyTranslation { ValueListKey = "Level" }.ExtractVariables(rectifier));
        }

        [Fact]
        public void UnknownChoiceFallsBackToTheFirstListedClass()
        {
            // The selector's own "Type" key is missing and the choice name is unknown, yet reading
            // succeeds: the first listed class is used, along with its default count of 10.
            var selector = Read<RandomWithoutReplacementItemSelector>("{\"UniqueItems\":{\"Type\":\"NoSuchChoice\"}}");

            var items = Assert.IsType<RandomWithoutReplacementUniqueItemsByCount>(selector.UniqueItems);
            Assert.Equal(10, items.UniqueItemsCount);
        }
    }
}
