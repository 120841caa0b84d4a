/*
 * Configures the matrix reasoning stage. Its editor-bound inputs cover task-only mode, assessment
 * time, instruction, tutorial, practice and end-screen toggles, allowed practice errors, practice
 * and main trial text, and the form number. It also holds a selectable block behavior. Two static
 * methods named in the attributes supply the dropdown options for the task-only mode and the form,
 * and each option pairs an enum value cast to int with its label. One static archive description
 * for the image assets is shared by every instance through Archive. The inherited stage label
 * supplies both display strings.
 */
using System.Collections.Generic;
using RALNOFEN.Parameters;
using Cognitive.MatrixReasoning;
using Downloadable;

namespace Stimuli
{
    [PropertyChoiceTitle("Cognitive: Matrix Reasoning", "MatrixReasoning")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Matrix Reasoning")]
    [EnumDropdownDisplay("TaskOnlyType", "Task Only", (int)MatrixReasoningEngine.TaskOnlyType.None, "GetTaskType")]
    [IntFieldDisplay("AssessmentTime", "Assessment Time", 600, 0, int.MaxValue, "s")]
    [BoolDisplay("ShowInstructions", "Show Instructions", true)]
    [BoolDisplay("EnableNewTutorial", "Enable New Tutorial", false)]
    [BoolDisplay("ShowTutorial", "Show Tutorial", true)]
    [BoolDisplay("ShowPractice", "Show Practice", true)]
    [BoolDisplay("EnablePreviousButton", "Enable Previous Button", true)]
    [StringFieldDisplay("PracticeTrials", "Practice Trials")]
    [IntFieldDisplay("TutorialAllowedErrors", "Practice Allowed Errors", 3, 0, int.MaxValue)]
    [BoolDisplay("ShowScore", "Show Ending Score", false)]
    [BoolDisplay("ShowEndScreen", "Show End Screen", true)]
    [EnumDropdownDisplay("FormNumber", "Form Number", (int)MatrixReasoningEngine.Set.UCMRT_A, "GetProblemSet")]
    [MultiLineStringFieldDisplay("Trials", "Trials")]
    public class MatrixReasoningStageInfo : GeneralBatteryStageInfo
    {
        /// <summary>
        /// Stored as the enum. Its dropdown choices come from GetTaskType.
        /// </summary>
        [DisplayInputField("TaskOnlyType")] public MatrixReasoningEngine.TaskOnlyType TaskOnlyType { get; set; }

        /// <summary>
        /// The editor field shows this value in seconds. The property stores it without converting
        /// it.
        /// </summary>
        [DisplayInputField("AssessmentTime")]
        public int AssessmentTime { get; set; }

        [DisplayInputField("EnableNewTutorial")]
        public bool EnableNewTutorial { get; set; }

        [DisplayInputField("ShowTutorial")]
        public bool ShowTutorial { get; set; }

        /// <summary>
        /// Only ShowTutorial, TutorialAllowedErrors, ShowScore and FormNumber have a key property
        /// among this stage's inputs. The other inputs have no key.
        /// </summary>
        [DisplayInputFieldKey("ShowTutorial")]
        public string ShowTutorialKey { get; set; }

        [DisplayInputField("ShowPractice")]
        public bool ShowPractice { get; set; }

        [DisplayInputField("EnablePreviousButton")]
        public bool EnablePreviousButton { get; set; }

        [DisplayInputField("TutorialAllowedErrors")]
        public int TutorialAllowedErrors { get; set; }

        /// <summary>
        /// Free text bound to the PracticeTrials field. This class stores it as entered and does
        /// not parse it.
        /// </summary>
        [DisplayInputField("PracticeTrials")]
        public string PracticeTrials { get; set; }

        [DisplayInputFieldKey("TutorialAllowedErrors")]
        public string TutorialAllowedErrorsKey { get; set; }

        [DisplayInputField("ShowInstructions")]
        public bool ShowInstructions { get; set; }
        
        /// <summary>
        /// Bound to the editor key ShowScore even though the property is named ShowEndingScore. The
        /// key string, not the property name, links it to its field.
        /// </summary>
        [DisplayInputField("ShowScore")]
        public bool ShowEndingScore { get; set; }
        
        [DisplayInputFieldKey("ShowScore")]
        public string ShowEndingScoreKey { get; set; }

        [DisplayInputField("ShowEndScreen")]
        public bool ShowEndScreen { get; set; }
        
        /// <summary>
        /// Held as a plain int, not the Set enum. It holds the integer from one of GetProblemSet's
        /// pairs, so casting it to MatrixReasoningEngine.Set recovers the form.
        /// </summary>
        [DisplayInputField("FormNumber")]
        public int FormNumber { get; set; }

        [DisplayInputFieldKey("FormNumber")]
        public string FormNumberKey { get; set; }

        /// <summary>
        /// Multi-line text bound to the Trials field. This class stores it as entered and does not
        /// parse it.
        /// </summary>
        [DisplayInputField("Trials")]
        public string Trials { get; set; }

        /// <summary>
        /// Controls whether the task is broken into blocks, how many blocks, and how each block works.
        /// Block behaviors support block time-limit configuration.
        /// </summary>
        [AppendSelection(
            typeof(MatrixReasoningBlockBehaviorNone),
            typeof(MatrixReasoningBlockBehaviorNumBlocks),
            typeof(MatrixReasoningBlockBehaviorList)
        )]
        public IMatrixReasoningBlockBehavior BlockBehavior { get; set; }

        /// <summary>
        /// Returns the same static instance for every stage, so any change made through one stage's
        /// Archive is seen by all stages.
        /// </summary>
        public DownloadableArchive Archive => _staticArchive;

        /// <summary>
        /// The stage-type text is fixed and does not change with the selected form.
        /// </summary>
        public override string DisplayStageTypeText => "UCMRT";
        public override string DisplayText => StageLabel;
        public override string DisplayName => StageLabel;

        /// <summary>
        /// A new list is built on every call, and the order here is the dropdown order. Each value
        /// is a Set member cast to int, which is what FormNumber stores. A Set member appears in
        /// the dropdown only once a pair for it is added here.
        /// </summary>
        public static List<ValueNamePair> GetProblemSet()
        {
            return new List<ValueNamePair>
            {
                // Core UCMRT Forms
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_A, "UCMRT Set A"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_B, "UCMRT Set B"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_D, "UCMRT Set D"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_E, "UCMRT Set E"),

                // UCMRT Short Forms
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRTs_A, "UCMRTs Set A"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRTs_B, "UCMRTs Set B"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRTs_C, "UCMRTs Set C"),

                // WIRCS UCMRT Forms
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_UCMRT_A, "WIRCS UCMRT Set A"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_UCMRT_B, "WIRCS UCMRT Set B"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_UCMRT_C, "WIRCS UCMRT Set C"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_UCMRT_D, "WIRCS UCMRT Set D"),

                // RAPM Forms
                new ValueNamePair((int)MatrixReasoningEngine.Set.RAPMBGC_A, "RAPM-RALNOFEN Set A"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.RAPMBGC_B, "RAPM-RALNOFEN Set B"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPMBGC_A1, "WIRCS RAPM-RALNOFEN Set A1"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPMBGC_A2, "WIRCS RAPM-RALNOFEN Set A2"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPMBGC_B1, "WIRCS RAPM-RALNOFEN Set B1"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPMBGC_B2, "WIRCS RAPM-RALNOFEN Set B2"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPM_C, "WIRCS RAPM Problem Set C"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPM_DX, "WIRCS RAPM Problem Set DX"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPM_DY, "WIRCS RAPM Problem Set DY"),
                
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_Standard_A, "UCMRT Standard Set A"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_Standard_B, "UCMRT Standard Set B"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.UCMRT_Standard_C, "UCMRT Standard Set C"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPM_A1O, "WIRCS RAPM Set A1OA"),
                new ValueNamePair((int)MatrixReasoningEngine.Set.WIRCS_RAPM_B1O, "WIRCS RAPM Set B1OA"),
            };
        }
        /// <summary>
        /// Uses the same pattern for TaskOnlyType: None first, then the practice variants, then
        /// Assessment. A TaskOnlyType member left out of this list does not appear in the dropdown.
        /// </summary>
        public static List<ValueNamePair> GetTaskType()
        {
            return new List<ValueNamePair>
            {
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.None, "None"),
                // UCMRT
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.UCMRT_Practice, "UCMRT Practice"),
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.UCMRT_Practice_And_Remedial, "UCMRT Practice and Remedial"),

                // RAPM
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.RAPM_Practice, "RAPM Practice"),
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.RAPM_Practice_And_Remedial, "RAPM Practice and Remedial"),
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.UCMRT_Standard_Practice, "UCMRT Standard Practice"),
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.UCMRT_Standard_Practice_And_Remedial, "UCMRT Standard Practice and Remedial"),


                // Assessment
                new ValueNamePair((int)MatrixReasoningEngine.TaskOnlyType.Assessment, "Assessment"),
            };
        }

        /// <summary>
        /// Created once for the type and shared by every instance. It describes the image asset
        /// archive that Archive returns.
        /// </summary>
        private static readonly DownloadableArchive _staticArchive = new()
        {
            URL = "https://files.example/PART/Images/MRImages3.zip",
            DisplayName = "Matrix Reasoning Assets",
        };
    }
}
