/*
 * Holds the settings of a dichotic sentences task: feedback time, an intertrial interval choice, a
 * masking flag, a binary-outcome algorithm choice and a skip-button type. Class-level display
 * attributes declare labels, defaults and ranges under string keys, and property-level attributes
 * tie each property to its key or limit the types a user may pick. ITaskConfiguration and
 * ISentenceTaskParameters are implemented explicitly and forward to the same public properties.
 * The intertrial interval is computed by the chosen interval object whenever it is read, rather
 * than stored as a number.
 */
namespace Stimuli.DichoticSentences {
    /// <summary>
    /// The keys "FeedbackDuration" and "MaskSentences" must match the DisplayInputFieldAttribute
    /// keys on the properties; feedback defaults to 1 s within 0–100 s, and masking is off by
    /// default.
    /// </summary>
    [RALNOFEN.Parameters.PropertyChoiceTitleAttribute("Dichotic Sentences", "", RALNOFEN.Parameters.ChoiceRenderingModifier.Normal)]
    [RALNOFEN.Parameters.DoubleFieldDisplayAttribute("FeedbackDuration", "Feedback Duration", 1d, 0d, 100d, "s")]
    [RALNOFEN.Parameters.BoolDisplayAttribute("MaskSentences", "Mask Sentences During Playback", false)]
    public class DSITask : RALNOFEN.Parameters.StimulusPropertyGroup, ITaskConfiguration, RALNOFEN.Parameters.IPropertyGroup, ISentenceTaskParameters {
        [RALNOFEN.Parameters.DisplayInputFieldAttribute("FeedbackDuration")]
        public double FeedbackDuration {
            get;
            set;
        }

        /// <summary>
        /// Only a fixed or a roving interval can be chosen.
        /// </summary>
        [RALNOFEN.Parameters.AppendSelectionAttribute(new System.Type[] {
                typeof(FixedIntertrialInterval),
                typeof(RovingIntertrialInterval)})]
        public IIntertrialInterval IntertrialInterval {
            get;
            set;
        }

        [RALNOFEN.Parameters.DisplayInputFieldAttribute("MaskSentences")]
        public bool MaskSentences {
            get;
            set;
        }

        /// <summary>
        /// Seven algorithm types are offered, and each must implement IBinaryOutcomeAlgorithm.
        /// </summary>
        [RALNOFEN.Parameters.AppendSelectionAttribute(new System.Type[] {
                typeof(RALNOFEN.Parameters.Algorithms.SimpleStaircase.SimpleStaircaseAlgorithm),
                typeof(RALNOFEN.Parameters.Algorithms.StagedStaircase.StagedStaircaseAlgorithm),
                typeof(RALNOFEN.Parameters.Algorithms.FixedPresentation.FixedPresentationAlgorithm),
                typeof(RALNOFEN.Parameters.Algorithms.Progressive.ProgressiveAlgorithm),
                typeof(RALNOFEN.Parameters.Algorithms.ConstantStimulus.ConstantStimulusAlgorithm),
                typeof(RALNOFEN.Parameters.Algorithms.AdaptiveScan.AdaptiveScanAlgorithm),
                typeof(RALNOFEN.Parameters.Algorithms.Scripted.ScriptedAlgorithm)})]
        public RALNOFEN.Parameters.Algorithms.IBinaryOutcomeAlgorithm Algorithm {
            get;
            set;
        }

        [RALNOFEN.Parameters.AppendSelectionAttribute(new System.Type[] {
                typeof(DontSkipType),
                typeof(AllowSkipType)})]
        public ISkipButtonType SkipCheckType {
            get;
            set;
        }

        /// <summary>
        /// Tags this configuration as the DSI task type.
        /// </summary>
        TaskType ITaskConfiguration.GetTaskType() {
            return TaskType.DSI;
        }

        /// <summary>
        /// Returns the same selected algorithm object, seen through the more general IAlgorithm
        /// interface.
        /// </summary>
        RALNOFEN.Parameters.Algorithms.IAlgorithm ITaskConfiguration.GetAlgorithm() {
            return Algorithm;
        }

        double ISentenceTaskParameters.FeedbackDuration {
            get {
                return FeedbackDuration;
            }
        }

        double ISentenceTaskParameters.InterTrialInterval {
            get {
                // Asks the selected interval object for a duration on each read instead of caching
                // it.
                return IntertrialInterval.GetDuration();
            }
        }

        bool ISentenceTaskParameters.MaskSentences {
            get {
                return MaskSentences;
            }
        }

        RALNOFEN.Parameters.Algorithms.IBinaryOutcomeAlgorithm ISentenceTaskParameters.GetAlgorithm() {
            return Algorithm;
        }
    }
}
