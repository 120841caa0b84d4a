using System.Collections.Generic;
using RALNOFEN.Parameters;

namespace SequenceGeneratorAlgorithm
{
    /// <summary>
    /// Generates the trial list of an EFMat dataset. A battery's JSON picks the generator by its
    /// PropertyChoiceTitle; Initialize copies its settings, GenerateSequence builds the list.
    /// </summary>
    public interface ISequenceGeneratorAlgorithm : IPropertyGroup
    {
        void Initialize();
        List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence();
    }

    /// <summary>
    /// The base of the sequence generators: a property group whose subclasses implement the two
    /// steps.
    /// </summary>
    public abstract class SequenceGeneratorAlgorithmBase : CommonPropertyGroup, ISequenceGeneratorAlgorithm
    {
        public abstract void Initialize();
        public abstract List<EFMatCongruency.EFMatCongruencyDatasetItem> GenerateSequence();
    }
}
