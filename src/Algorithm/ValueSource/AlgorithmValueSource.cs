/*
 * Produces a value from the current difficulty of an adaptive algorithm by passing it through a
 * chosen translation (linear, exponential, list or scripted). The caller gives it the algorithm
 * with SetAlgorithm, calls Initialize once so the translation can prepare, then calls Step for
 * each value. Step only reads the algorithm's Difficulty and never changes it.
 */
using Algorithm.AdaptiveDifficultyAlgorithm;
using RALNOFEN.Parameters;
using Debug = UnityEngine.Debug;

namespace Algorithm.ValueSource {
    [PropertyChoiceTitle("Algorithm")]
    [StringFieldDisplay("ValueList", "Values", "1.0, 2.0, 3.0")]
    [DoubleFieldDisplay("BaseValue", "Base Value")]
    [DoubleFieldDisplay("StepSize", "Step Size", 1)]
    [DoubleFieldDisplay("Min", "Minimum", 0, double.MinValue, double.MaxValue)]
    [DoubleFieldDisplay("Max", "Maximum", 100, double.MinValue, double.MaxValue)]
    [DoubleFieldDisplay("ConvergenceValue", "Convergence Value")]
    [DoubleFieldDisplay("BaseMajorFactor", "Major Factor", 2, 1, 100000)]
    [DoubleFieldDisplay("StepsPerMajorFactor", "Steps Per Major Factor", 10, 1, 10000)]
    public class AlgorithmValueSource: CommonPropertyGroup, IValueSource {
        /// <summary>
        /// Set only through SetAlgorithm; while it is null, Step logs an error and returns 0.
        /// </summary>
        IAdaptiveDifficultyAlgorithm algorithm;

        [AppendSelection(typeof(LinearDifficultyTranslation), typeof(ExponentialDifficultyTranslation), typeof(ListDifficultyTranslation), typeof(ScriptedDifficultyTranslation))]
        public IDifficultyTranslation Translation { get; set; }

        void IValueSource.SetAlgorithm(IAdaptiveDifficultyAlgorithm algorithm) {
            this.algorithm = algorithm;
        }
        void IValueSource.Initialize() {
            // Must run after Translation and its inputs are set, because translations such as the
            // exponential one cache derived values here.
            Translation.Initialize();
        }
        double IValueSource.Step() {
            if(algorithm == null) {
                Debug.LogError("AlgorithmValueSource: No algorithm assigned.");
                return 0;
            }
            return Translation.GetValue(algorithm.Difficulty);
        }
    }
}
