/*
 * Holds the settings of a pipes task as editable properties. The class attributes give each field
 * its label, default and range: board source Simple, boost off, and a reveal delay of 0.5 s within
 * 0 to 10 s. Each property's DisplayInputField key matches the name in one of those attributes.
 * The interface members read the same properties back, so the boost flag, the delay and the
 * algorithm each have a single store, whichever interface the caller uses.
 */
using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;

namespace Stimuli.Pipes
{
    /// <summary>
    /// The task configuration of a Pipes assessment (run by PipesTaskEngine): where the boards
    /// come from, the boost, and the algorithm that the answers to the spoken cells drive.
    /// </summary>
    [PropertyChoiceTitle("Pipes Task", "PipesTask")]
    [EnumDropdownDisplay("BoardGenerationType", "Board Generation", BoardGenerationType.Simple)]
    [BoolDisplay("EnableBoost", "Enable Boost", false)]
    [DoubleFieldDisplay("RevealTimeDelay", "Boost Reveal Delay", 0.5, 0, 10, "s")]
    public class PipesTask : StimulusPropertyGroup, ITaskConfiguration, ICRMPipesTask
    {
        [DisplayInputField("BoardGenerationType")]
        public BoardGenerationType BoardGenerationType { get; set; }

        [DisplayInputField("EnableBoost")]
        public bool EnableBoost { get; set; }

        [DisplayInputField("RevealTimeDelay")]
        public double RevealTimeDelay { get; set; }

        /// <summary>
        /// The listed types are the choices offered for this property; the property's type means
        /// each of them must be an IBinaryOutcomeAlgorithm.
        /// </summary>
        [AppendSelection(
            typeof(RALNOFEN.Parameters.Algorithms.SimpleStaircase.SimpleStaircaseAlgorithm),
            typeof(RALNOFEN.Parameters.Algorithms.StagedStaircase.StagedStaircaseAlgorithm),
            typeof(RALNOFEN.Parameters.Algorithms.FixedPresentation.FixedPresentationAlgorithm),
            typeof(RALNOFEN.Parameters.Algorithms.Progressive.ProgressiveAlgorithm),
            typeof(RALNOFEN.Parameters.Algorithms.ConstantStimulus.ConstantStimulusAlgorithm),
            typeof(RALNOFEN.Parameters.Algorithms.AdaptiveScan.AdaptiveScanAlgorithm),
            typeof(RALNOFEN.Parameters.Algorithms.Scripted.ScriptedAlgorithm))]
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }

        bool ICRMPipesTask.EnableBoostMechanic() => EnableBoost;

        /// <summary>
        /// The interface takes the delay as a float, so the stored double is cast on each call.
        /// </summary>
        float ICRMPipesTask.RevealTimeDelay() => (float)RevealTimeDelay;

        public IBinaryOutcomeAlgorithm GetAlgorithm() => Algorithm;

        TaskType ITaskConfiguration.GetTaskType() => TaskType.CRMPipes;

        /// <summary>
        /// Returns the same object as the public GetAlgorithm, seen through the wider IAlgorithm
        /// type.
        /// </summary>
        IAlgorithm ITaskConfiguration.GetAlgorithm() => Algorithm;
    }
}
