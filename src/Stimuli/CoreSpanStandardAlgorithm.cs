/*
 * Defines the difficulty algorithm choices offered to CoreSpan task stages. Each class is an empty
 * subclass of a shared algorithm base; its display attributes give the inherited settings
 * span-specific labels, defaults and limits. In each numeric display attribute, the number after
 * the label is the default, followed by a lower and then an upper limit where given.
 * CoreSpanTaskStageInfo lists all seven classes in its Algorithm selection.
 */
using RALNOFEN.Parameters;
using Algorithm.AdaptiveDifficultyAlgorithm;

namespace Stimuli {
  /// <summary>
  /// With these defaults, play starts at level 2 with a ceiling of 15. The algorithm runs 2 trials
  /// per level and needs 1 correct to advance. AlwaysAdvancedToDifficulty defaults to 4 with a
  /// lower limit of 2 and no upper limit, and short-circuiting is off.
  /// </summary>
  [IntFieldDisplay(nameof(StartingDifficulty), "Starting Level", 2, 2, 15)]
  [IntFieldDisplay(nameof(MaximumDifficulty), "Maximum Level", 15, 2, 15)]
  [IntFieldDisplay(nameof(TrialsPerLevel), "Trials Per Level", 2, 1)]
  [IntFieldDisplay(nameof(MinimumCorrectToAdvance), "Minimum Correct to Advance", 1, 1)]

  [IntFieldDisplay(nameof(AlwaysAdvancedToDifficulty), "Always Advance To Level", 4, 2)]
  [BoolDisplay(nameof(ShortCircuiting), "Short Circuiting", false)]
  public class CoreSpanStandardAlgorithm : StandardDifficultyProgressionAlgorithm {

  }

  /// <summary>
  /// Defaults are 2 lives and levels 2 to 10. The property NumConsecutiveIncorrectToLoseLife is
  /// labelled as stepping down, and 2 consecutive incorrect answers trigger it. Stopping requires 2
  /// correct at the maximum level.
  /// </summary>
  [IntFieldDisplay(nameof(NumLives), "Num Lives", 2, min: 1)]
  [IntFieldDisplay(nameof(MinimumDifficulty), "Minimum Level", 2, 2, 15)]
  [IntFieldDisplay(nameof(MaximumDifficulty), "Maximum Level", 10, 2, 15)]
  [IntFieldDisplay(nameof(MinimumCorrectToAdvance), "Minimum Correct To Advance", 1, 1)]
  [IntFieldDisplay(nameof(NumConsecutiveIncorrectToLoseLife), "Consecutive Incorrect To Step Down", 2, 1)]
  [IntFieldDisplay(nameof(MinCorrectAtMaxDifficultyToStop), "Min Correct At Max Level", 2, 1)]
  public class CoreSpanLivesDifficultyAlgorithm : LivesDifficultyAlgorithm {

  }

  /// <summary>
  /// This variant lets MaximumDifficulty reach 15 and defaults it to 15, while starting and minimum
  /// difficulty are capped at 10. Hit and error thresholds default to 2, and both step sizes
  /// default to 1.
  /// </summary>
  [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 2, 2, 10)]
  [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 2, 2, 10)]
  [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 15, 2, 15)]
  [IntFieldDisplay(nameof(NumHitsToProgress), "NumHitsToProgress", 2, 2, 10)]
  [IntFieldDisplay(nameof(NumErrorsToRegress), "NumErrorsToRegress", 2, 2, 10)]
  [IntFieldDisplay(nameof(ProgressionStepSize), "ProgressionStepSize", 1, 1, 10)]
  [IntFieldDisplay(nameof(RegressionStepSize), "RegressionStepSize", 1, 1, 10)]
  class CoreSpanSimpleStaircaseAlgorithmClass : SimpleStaircaseDifficultyAlgorithm {

  }

  /// <summary>
  /// The default Trials string holds nine comma-separated values, 2 through 10 in ascending order.
  /// </summary>
  [StringFieldDisplay(nameof(Trials), "Trials", "2, 3, 4, 5, 6, 7, 8, 9, 10")]
  public class CoreSpanFixedAlgorithm : FixedTrialsDifficultyAlgorithm {

  }

  /// <summary>
  /// The settings match CoreSpanSimpleStaircaseAlgorithmClass except that MaximumDifficulty is
  /// capped at 10 and defaults to 10. These limits are the only difference between the two
  /// staircase choices.
  /// </summary>
  [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 2, 2, 10)]
  [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 2, 2, 10)]
  [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 10, 2, 10)]
  [IntFieldDisplay(nameof(NumHitsToProgress), "NumHitsToProgress", 2, 2, 10)]
  [IntFieldDisplay(nameof(NumErrorsToRegress), "NumErrorsToRegress", 2, 2, 10)]
  [IntFieldDisplay(nameof(ProgressionStepSize), "ProgressionStepSize", 1, 1, 10)]
  [IntFieldDisplay(nameof(RegressionStepSize), "RegressionStepSize", 1, 1, 10)]
  class CoreSpanSimpleStaircaseAlgorithm : SimpleStaircaseDifficultyAlgorithm {

  }

  /// <summary>
  /// Accuracy cutoffs default to 0.6 and 0.8, and every ratio and Beta is bounded to 0.0 to 1.0.
  /// Starting, minimum and maximum difficulty all default to 2.
  /// </summary>
  [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 2, 2, 15)]
  [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 2, 2, 15)]
  [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 2, 2, 15)]
  [DoubleFieldDisplay(nameof(MinAccuracyCutoff), "MinAccuracyCutoff", 0.6, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(MaxAccuracyCutoff), "MaxAccuracyCutoff", 0.8, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(StartingRatio), "StartingRatio", 0.75, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(FallbackRatio), "FallbackRatio", 0.82, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(Beta), "Beta", 0.95, 0.0, 1.0)]
  class CoreSpanOnlineWeightedAlgorithm : OnlineWeightedAccuracyAlgorithm {

  }

  /// <summary>
  /// The fields match CoreSpanOnlineWeightedAlgorithm except that StartingRatio is replaced by
  /// InitialRatio and ProgressionRatio, both defaulting to 0.75.
  /// </summary>
  [IntFieldDisplay(nameof(StartingDifficulty), "StartingDifficulty", 2, 2, 15)]
  [IntFieldDisplay(nameof(MinimumDifficulty), "MinimumDifficulty", 2, 2, 15)]
  [IntFieldDisplay(nameof(MaximumDifficulty), "MaximumDifficulty", 2, 2, 15)]
  [DoubleFieldDisplay(nameof(MinAccuracyCutoff), "MinAccuracyCutoff", 0.6, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(MaxAccuracyCutoff), "MaxAccuracyCutoff", 0.8, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(InitialRatio), "InitialRatio", 0.75, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(ProgressionRatio), "ProgressionRatio", 0.75, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(FallbackRatio), "FallbackRatio", 0.82, 0.0, 1.0)]
  [DoubleFieldDisplay(nameof(Beta), "Beta", 0.95, 0.0, 1.0)]
  class CoreSpanRecencyWeightedAlgorithm : RecencyWeightedAccuracyAlgorithm {

  }
}
