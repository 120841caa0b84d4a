/*
 * Picks a value from a typed-in list by difficulty, with difficulty 1 selecting the first entry.
 * Initialize parses the text once, so it must run before GetValue.
 */
using System;
using System.Linq;
using RALNOFEN.Mathematics;
using RALNOFEN.Parameters;

namespace Algorithm.ValueSource {
    [PropertyChoiceTitle("List")]
    [FieldMirrorDisplay("ValueList", "ValueList", "Values")]
    public class ListDifficultyTranslation: CommonPropertyGroup, IDifficultyTranslation {
        static readonly char[] separators = new char[]{',', ' ', '\n', '\r'};
        double[] values;

        [DisplayInputField("ValueList")]
        public string ValueList { get; set; }

        [DisplayInputFieldKey("ValueList")]
        public string ValueListKey { get; set; }

        void IDifficultyTranslation.Initialize() {
            // Commas and whitespace both split, and empty tokens are dropped, so "1.0, 2.0" yields
            // two numbers; a token double.Parse cannot read throws.
            values = ValueList.Split(separators, StringSplitOptions.RemoveEmptyEntries).Select(double.Parse).ToArray();
        }
        double IDifficultyTranslation.GetValue(int difficulty) {
            // Difficulties outside the list stick to its ends: with "1.0, 2.0, 3.0", difficulty 0
            // gives 1.0, 2 gives 2.0 and 7 gives 3.0.
            return values[GeneralMath.Clamp(difficulty - 1, 0, values.Length - 1)];
        }
    }
}
