/*
 * Contract for a source that yields one double per Step; SetAlgorithm and Initialize default to
 * doing nothing, so implementers override them only when needed.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;

namespace Algorithm.ValueSource {
    [PropertyGroupTitle("Value Source")]
    public interface IValueSource: IPropertyGroup {
        double Step();

        public void SetAlgorithm(IAdaptiveDifficultyAlgorithm algorithm) {}

        public void Initialize() {}
    }
}
