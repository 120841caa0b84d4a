/*
 * Turns an integer difficulty into a value on a straight line: BaseValue plus StepSize for each
 * difficulty level, clamped to [Minimum, Maximum]. It needs no preparation, so Initialize is
 * empty.
 */
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;

namespace Algorithm.ValueSource {
    [PropertyChoiceTitle("Linear")]
    [FieldMirrorDisplay("BaseValue", "BaseValue", "Base Value")]
    [FieldMirrorDisplay("StepSize", "StepSize", "Step Size")]
    [FieldMirrorDisplay("Min", "Min", "Minimum")]
    [FieldMirrorDisplay("Max", "Max", "Maximum")]
    public class LinearDifficultyTranslation: CommonPropertyGroup, IDifficultyTranslation {
        [DisplayInputField("BaseValue")]
        public double BaseValue { get; set; }
        [DisplayInputField("StepSize")]
        public double StepSize { get; set; }
        [DisplayInputField("Min")]
        public double Minimum { get; set; }
        [DisplayInputField("Max")]
        public double Maximum { get; set;  }

        [DisplayInputFieldKey("BaseValue")]
        public string BaseValueKey { get; set; }
        [DisplayInputFieldKey("StepSize")]
        public string StepSizeKey { get; set; }
        [DisplayInputFieldKey("Min")]
        public string MinimumKey { get; set; }
        [DisplayInputFieldKey("Max")]
        public string MaximumKey { get; set; }

        void IDifficultyTranslation.Initialize() {}
        double IDifficultyTranslation.GetValue(int difficulty) {
            // Example: base 10, step 2 and range 0 to 15 give 10 at difficulty 0, 14 at 2, and 16
            // clamped to 15 at 3; a negative step makes a higher difficulty lower the value.
            return GeneralMath.Clamp(BaseValue + StepSize*difficulty, Minimum, Maximum);
        }
    }
}
