/*
 * Configuration for one Direction Task stage in a battery. The class-level display attributes
 * declare the editor fields with their labels and defaults, and each is paired by name with a
 * property marked DisplayInputField. AppendSelection lists the concrete types offered for the
 * stimulus direction, the algorithm, the time-out and the inter-trial interval. Through
 * ITaskConfiguration the stage reports its task type and its selected algorithm.
 */
using System.Collections.Generic;

using RALNOFEN.Parameters;
using RALNOFEN.Parameters.Algorithms;
using Stimuli;
using TaskPattern.Algorithm.AdaptiveScan;

namespace DirectionTask
{
    [PropertyChoiceTitle("Direction Task", "DirectionTask")]
    [StringFieldDisplay("StageLabel", "Stage Label", "Direction Task")]
    [BoolDisplay("TaskOnly", "Task Only", false)]
    [BoolDisplay("EnableTutorial", "EnableTutorial", true)]
    [BoolDisplay("EnablePractice", "EnablePractice", true)]
    [BoolDisplay("EnableRemedial", "EnableRemedial", true)]
    [BoolDisplay("UseTimeOut", "Enable Time Out", true)]
    [BoolDisplay("ResetAlgorithmState", "Reset Algorithm State")]
    [BoolDisplay("SaveAlgorithmState", "Save Algorithm State", true)]
    [StringFieldDisplay("AlgorithmKey", "Algorithm Key", "")]
    [EnumDropdownDisplay("InputMode", "Input", (int)Input.InputMode.Tap, "GetInputModeChoices")]
    public class DirectionTaskStageInfo : GeneralBatteryStageInfo, ITaskConfiguration, IRunnerStageInfo
    {
        /// <summary>
        /// The new modifier hides the base TaskOnly, so code holding a GeneralBatteryStageInfo
        /// reference reads the base property, not this one.
        /// </summary>
        [DisplayInputField(nameof(TaskOnly))]
        public new bool TaskOnly { get; set; }
        
        [DisplayInputField(nameof(EnableTutorial))]
        public bool EnableTutorial { get; set; }
        
        [DisplayInputField(nameof(EnablePractice))]
        public bool EnablePractice { get; set; }
        
        [DisplayInputField(nameof(EnableRemedial))]
        public bool EnableRemedial { get; set; }
        
        /// <summary>
        /// Only these four direction types are offered here, so NoneStimulusDirection cannot be
        /// chosen for this stage.
        /// </summary>
        [AppendSelection(typeof(UpDownFixedStimulusDirection), typeof(UpDownRandomStimulusDirection), typeof(LeftRightFixedStimulusDirection), typeof(LeftRightRandomStimulusDirection))]
        public IStimulusDirection StimulusDirection { get; set; }
        
        [DisplayInputField(nameof(InputMode))]
        public Input.InputMode InputMode { get; set; }
        
        [DisplayInputField(nameof(ResetAlgorithmState))]
        public bool ResetAlgorithmState { get; set; }
        
        [DisplayInputField(nameof(SaveAlgorithmState))]
        public bool SaveAlgorithmState { get; set; }
        
        [DisplayInputField(nameof(AlgorithmKey))]
        public string AlgorithmKey { get; set; }
        
        /// <summary>
        /// This also hides a base member, and it is keyed by a literal string rather than by nameof
        /// like the other fields.
        /// </summary>
        [DisplayInputFieldKey("AlgorithmKeyKey")]
        public new string AlgorithmKeyKey { get; set; }
        
        [AppendSelection(typeof(AdaptiveScanAlgorithmGtp))]
        public IBinaryOutcomeAlgorithm Algorithm { get; set; }
        
        [DisplayInputField(nameof(UseTimeOut))]
        public bool UseTimeOut { get; set; }
        
        /// <summary>
        /// The time-out is either fixed or controlled; UseTimeOut is a separate flag from this
        /// choice.
        /// </summary>
        [AppendSelection(typeof(FixedTimeOutTimeMS), typeof(ControlledTimeOutTimeTimeMS))]
        public ITimeOutTimeMS TimeOutTime { get; set; }
        
        [AppendSelection(typeof(FixedInterTrialTime), typeof(ControlledInterTrialTime))]
        public IInterTrialsTimeMS TrialIntervalMs { get; set; }
        
        public override string DisplayStageTypeText => "Direction Task";
        public override string DisplayText => this.StageLabel;
        public override string DisplayName => this.StageLabel;
        
        /// <summary>
        /// This stage does no input rectification, so the override is left empty.
        /// </summary>
        public override void UpdateStateVarRectifier(InputRectificationContainer container) { }
        
        public override void PopulateModuleTypes(ICollection<ModuleType> moduleTypes)
        {
            // The stage declares only the LR module type.
            moduleTypes.Add(ModuleType.LR);
        }
        
        /// <summary>
        /// This is an explicit interface implementation, so it can only be called through an
        /// ITaskConfiguration reference.
        /// </summary>
        TaskType ITaskConfiguration.GetTaskType()
        {
            return TaskType.DirectionTask;
        }
        
        /// <summary>
        /// This returns whatever algorithm was selected, which is null if none has been chosen.
        /// </summary>
        IAlgorithm ITaskConfiguration.GetAlgorithm()
        {
            return this.Algorithm;
        }

        /// <summary>
        /// Only Tap and Swipe are offered. Their int casts match the int default given in the class
        /// attribute.
        /// </summary>
        public static List<ValueNamePair> GetInputModeChoices()
        {
            return new List<ValueNamePair>() {
                new ValueNamePair((int)Input.InputMode.Tap, nameof(Input.InputMode.Tap)),
                new ValueNamePair((int) Input.InputMode.Swipe, nameof(Input.InputMode.Swipe))
            };
        }
    }
}
