using RALNOFEN.Parameters;

namespace Algorithm.ValueSource {
    /// <summary>Maps an algorithm's difficulty level to a parameter value.</summary>
    [PropertyGroupTitle("Difficulty Translation")]
    public interface IDifficultyTranslation : IPropertyGroup {
        /// <summary>Prepares the translation from its settings; runs before GetValue.</summary>
        void Initialize();
        double GetValue(int difficulty);
    }

    /// <summary>A selection between a fixed value and one that follows a difficulty algorithm.</summary>
    public class ValueSourceSelectionAttribute : AppendSelectionAttribute {
        public ValueSourceSelectionAttribute()
            : base(typeof(FixedValueSource), typeof(AlgorithmValueSource)) { }
    }
}
