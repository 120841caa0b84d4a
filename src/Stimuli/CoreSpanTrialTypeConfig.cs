/*
 * Declares the two sequence-source choices for CoreSpan stages as empty subclasses that add only
 * display metadata.
 */
using RALNOFEN.Parameters;
using RALNOFEN.SequenceType;

namespace Stimuli {
  #region IntraDayVariability
  #region Sequence
  class NoPredeterminedSequences : NoPredeterminedSequenceType {

  }

  [MultiLineStringFieldDisplay(nameof(CustomSequencesString), "Custom Sequences List", "12\n123\n1234\n12ABC")]
  class CustomCoreSpanSequences : CustomCoreSpanSequencesType {

  }

}
#endregion
#endregion
