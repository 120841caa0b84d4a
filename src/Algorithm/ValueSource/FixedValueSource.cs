/*
 * Returns the same configured Value from every Step, whatever the difficulty, and keeps the
 * interface's empty SetAlgorithm and Initialize.
 */
using RALNOFEN.Parameters;

namespace Algorithm.ValueSource {
    [PropertyChoiceTitle("Fixed")]
    [DoubleFieldDisplay("Value", "Value")]
    public class FixedValueSource: CommonPropertyGroup, IValueSource {
        [DisplayInputField("Value")]
        public double Value { get; set; }

        [DisplayInputFieldKey("Value")]
        public string ValueKey { get; set; }

        double IValueSource.Step() {
            return Value;
        }
    }
}
